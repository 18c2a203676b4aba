/*
 * Lazily created singleton that only holds a shared map from GameObject to GameObjectManager;
 * nothing in this class fills or reads that map.
 */
using System.Collections.Generic;
using UnityEngine;

internal class GameObjectManangers
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to reach the object.
    /// </summary>
    private GameObjectManangers() { }
    private static GameObjectManangers _instance = null;
    public static GameObjectManangers Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObjectManangers();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 外部对此字段只需要使用就行
    /// </summary>
    public Dictionary<GameObject, GameObjectManager> inUse = new Dictionary<GameObject, GameObjectManager>();
}
