/*
 * A GamePlay subclass whose Start calls an empty Init.
 */
using UnityEngine;

public class LevelGamePlay : GamePlay
{
    [SerializeField]
    static int ID = 0;
    void Update()
    {
    }

    private void Start()
    {
        Init();
    }

    public void Init()
    {
    }
}
