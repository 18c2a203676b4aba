/*
 * Wraps one Unity scene as an area that loads additively and unloads asynchronously, with its path
 * supplied by a table object. LoadScene and UnLoadScene each store their own operation and clear
 * the other's. That blocks repeating a transition and lets a load follow an unload. Area hooks
 * load completion to LoadTable and returns the running operation from Enter and Exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class AGameScene<T> where T : ATableBase
{
    public Scene scene;

    public T Table;

    protected AsyncOperation loadingAsync;
    protected AsyncOperation unLoadingAsync;
    /// <summary>
    /// 加载度
    /// </summary>
    public float Loading
    {
        get
        {
            // Before any load, or after UnLoadScene clears it, progress reads as 0.
            if (loadingAsync == null)
            {
                return default;
            }
            return loadingAsync.progress;
        }
    }    
    /// <summary>
    /// 关闭度
    /// </summary>
    public float UnLoading
    {
        get
        {
            if (unLoadingAsync == null)
            {
                return default;
            }
            return unLoadingAsync.progress;
        }
    }

    public AGameScene(T table)
    {
        Table = table;   
    }

    public virtual void LoadScene()
    {
        LoadScene(LoadSceneMode.Additive);
    }

    public virtual void LoadScene(LoadSceneMode loadSceneMode)
    {
        // loadingAsync is not cleared when loading finishes, so after one load every further call
        // returns here until UnLoadScene resets it.
        if (loadingAsync != null)
        {
            return;
        }
        if (scene.isLoaded)
        {
            return;
        }
        unLoadingAsync = null;
        loadingAsync = SceneManager.LoadSceneAsync(GetScenePath(), loadSceneMode);
        // The last entry in the scene list becomes this area's handle, which the isLoaded guards,
        // GetPlayer and UnLoadScene all act on.
        scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        loadingAsync.completed += LoadingDone;

    }    
    protected virtual void LoadingDone(AsyncOperation async)
    {
    }
    public virtual void UnLoadScene()
    {
        if (unLoadingAsync != null && !unLoadingAsync.isDone)
        {
            return;
        }
        if (!scene.isLoaded)
        {
            return;
        }
        loadingAsync = null;
        // UnloadSceneAsync can return null when Unity refuses the unload, so the completion hook
        // is attached only to a real operation.
        unLoadingAsync = SceneManager.UnloadSceneAsync(scene);
        if (unLoadingAsync != null)
        {
            unLoadingAsync.completed += UnLoadingDone;
        }
    }
    protected virtual void UnLoadingDone(AsyncOperation async)
    {
        async.completed -= UnLoadingDone;
    }
    public abstract void LoadTable();
    public abstract void GetSave();
    protected abstract string GetScenePath();
    public abstract AsyncOperation Enter();
    public abstract AsyncOperation Exit();
    public Player GetPlayer()
    {
        // Roots are searched in order and the first active Player under any of them is returned,
        // or null when none exists.
        for (int i = 0; i < scene.GetRootGameObjects().Length; i++)
        {
            var p = scene.GetRootGameObjects()[i].transform.GetComponentInChildren<Player>();
            if (p != null)
            {
                return p;
            }
        }
        return null;
    }
}


public class Area : AGameScene<SceneTable>
{
    public Area(SceneTable table) : base(table)
    {
    }
    // 第一次load
    protected override void LoadingDone(AsyncOperation async)
    {
        base.LoadingDone(async);
        LoadTable();

    }
    protected override void UnLoadingDone(AsyncOperation async)
    {
        base.UnLoadingDone(async);

    }
    public override AsyncOperation Enter()
    {
        // When a load is already recorded this returns that earlier operation; when the scene is
        // loaded with none recorded it returns null.
        LoadScene();
        return loadingAsync;
    }

    public override AsyncOperation Exit()
    {
        UnLoadScene();
        return unLoadingAsync;
    }

    public override void GetSave()
    {
    }


    public override void LoadTable()
    {
    }
    protected override string GetScenePath()
    {
        return Table.GetScenePath();
    }
}
