// Stand-in for the Unity engine: scenes that the host's builders fill, loaded and unloaded over frames.
using System;

namespace UnityEngine
{
    public class AsyncOperation
    {
        private Action<AsyncOperation> handlers;

        public float progress { get; internal set; }
        public bool isDone { get; private set; }

        /// <summary>A handler added after the end runs at once, as in Unity.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else handlers += value;
            }
            remove { handlers -= value; }
        }

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
            Action<AsyncOperation> h = handlers;
            handlers = null;
            if (h != null)
            {
                foreach (Action<AsyncOperation> handler in h.GetInvocationList()) Engine.Guard(() => handler(this));
            }
        }
    }

    internal class SceneData
    {
        public string name;
        public string path;
        public bool loaded;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public bool isLoaded { get { return data != null && data.loaded; } }
        public string name { get { return data != null ? data.name : null; } }
        public GameObject[] GetRootGameObjects() { return Engine.RootsOf(data); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.scenes.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }

        /// <summary>The scene joins the list at once; it is built on the next frame and done on the one after.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.LoadScene(sceneName, mode);
        }

        /// <summary>Null when the scene is not loaded; its objects go on the next frame.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return Engine.UnloadScene(scene.data);
        }
    }
}
