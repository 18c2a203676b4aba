/*
 * Keeps one persistent manager object that builds an Area for every scene table ID and remembers
 * the ID entered last. EnterScene records the ID and starts that area's load. ExitScene and
 * GetNowSceneArea act on the recorded ID and return null when it is unknown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 管理一切资源的加载、卸载等行为
/// </summary>
class GameSceneManager : MonoBehaviour
{
    private static GameSceneManager instance;
    public static GameSceneManager Instance {
        get
        {
            // The first access creates a GameObject kept across scene loads and fills the area
            // table before returning it.
            if (instance == null)
            {
                GameObject mgr = new GameObject("GameSceneManager");
                instance = mgr.AddComponent<GameSceneManager>();
                DontDestroyOnLoad(mgr);
                instance.Setup();
            }
            return instance;
        }
    }
    private void Setup()
    {
        Scenes = new Dictionary<int, Area>();
        var sceneIDs = TableManager<Tables, TableManagerConfig>.Instance.GetTableIDs(Tables.Scene);
        foreach (var item in sceneIDs)
        {
            var table = (SceneTable)TableManager<Tables, TableManagerConfig>.Instance.GetTableItem(Tables.Scene, item);
            // Dictionary.Add throws on a duplicate ID, and the cast throws if an entry is not a
            // SceneTable.
            Scenes.Add(item, new Area(table));
        }
    }

    private int currentArea;
    private Dictionary<int, Area> Scenes;
    public AsyncOperation EnterScene(int sceneID)
    {
        if (Scenes.ContainsKey(sceneID))
        {
            // The previous area is not exited, so with additive loading its scene stays loaded.
            currentArea = sceneID;
            return Scenes[sceneID].Enter();
        }
        return null;
    }
    /// <summary>
    /// 退出场景并返回Res加载进度，加载进度为null则表示退出不了
    /// </summary>
    /// <returns></returns>
    public AsyncOperation ExitScene()
    {
        if (Scenes.ContainsKey(currentArea))
        {
            return Scenes[currentArea].Exit();
        }
        return null;
    }
    public Area GetNowSceneArea()
    {
        if (Scenes.ContainsKey(currentArea))
        {
            return Scenes[currentArea];
        }
        return null;
    }
}
