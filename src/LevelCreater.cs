/*
 * Holds a list of level steps, each pairing a planned number of flips with a scene object, and
 * records the child Player's position in Start.
 */
using System;
using UnityEngine;

public class LevelCreater : MonoBehaviour
{

    [Serializable]
    public class Step
    {
        [Header("到下一步之前计划翻滚几周")]
        public float flipRound;
        [Header("场景中的物件")]
        public GameObject gameObject;
    }

    [Header("场景中的每个步骤")]
    public Step[] steps;
    private Vector3 playerPos;

    void Start()
    {
        Player player = GetComponentInChildren<Player>();
        if (player!=null)
        {
            playerPos = player.transform.position;
        }
    }



}
