/*
 * Scene singleton holding a GamePlay reference and a win callback set through SetActionWin.
 * Pressing Delete wipes all PlayerPrefs, which also clears AndroidSDK's stored first start, rating
 * flag and countdown.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class Test:MonoBehaviour
{
    [SerializeField]
    public GamePlay gamePlay;

    private Action win;

    private static Test instance;

    public static Test Instance => instance;

    private void Awake() {
        instance = this;
    }
    
    // Use this for initialization
    private void Start() {

    }
    // Update is called once per frame
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void SetActionWin(Action win)
    {
        this.win = win;
    }
}
