// Stand-in for the Unity engine: the host's side. It keeps the world, builds scenes with the host's builders,
// runs the frames (Start, fixed steps with the bodies' motion, Update, animators, LateUpdate, scene loads and
// unloads), calls the scripts' messages by name, and takes the host's input and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private class SceneOp
        {
            public SceneData scene;
            public AsyncOperation operation;
            public bool unload;
            public bool built;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene;
        private static SceneData keptScene;
        private static SceneData buildingScene;
        private static List<GameObject> deferred;
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Action anyBuilder;
        private static readonly List<SceneOp> sceneOps = new List<SceneOp>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static float fixedAccumulator;

        /// <summary>Application.isEditor: the editor in play mode unless the host turns it off.</summary>
        public static bool isEditor;
        public static SystemLanguage systemLanguage;
        /// <summary>What EventSystem.IsPointerOverGameObject answers.</summary>
        public static bool pointerOverUI;
        /// <summary>The file that PlayerPrefs is kept in; by default in the working folder.</summary>
        public static string PlayerPrefsPath = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
        public static bool QuitRequested { get; internal set; }

        static Engine() { Reset(); }

        /// <summary>Clears the world: every object and scene, time, input and the cached PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components) c.isDestroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            sceneOps.Clear();
            builders.Clear();
            anyBuilder = null;
            deferred = null;
            buildingScene = null;
            keptScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };
            activeScene = new SceneData { name = "Untitled", loaded = true };
            scenes.Add(activeScene);
            Time.frameTime = 0;
            Time.fixedTime = 0;
            Time.frameDelta = 0;
            Time.timeScale = 1;
            fixedAccumulator = 0;
            Input.keysDown.Clear();
            Input.mouseHeld = false;
            Input.mousePressed = false;
            Input.touches.Clear();
            pointerOverUI = false;
            isEditor = true;
            systemLanguage = SystemLanguage.English;
            QuitRequested = false;
            EventSystem.current = null;
            PlayerPrefs.Forget();
        }

        /// <summary>The builder that fills a scene loaded by this path; a null path serves any path.</summary>
        public static void RegisterScene(string path, Action builder)
        {
            if (path == null) anyBuilder = builder;
            else builders[path] = builder;
        }

        /// <summary>Builds the first scene and makes it active; its objects wake once the whole scene is built.</summary>
        public static Scene Boot(string name, Action builder)
        {
            if (activeScene.name == "Untitled" && RootsOf(activeScene).Length == 0) scenes.Remove(activeScene);
            SceneData scene = new SceneData { name = name, path = name, loaded = true };
            scenes.Add(scene);
            activeScene = scene;
            Build(scene, builder);
            return new Scene(scene);
        }

        private static void Build(SceneData scene, Action builder)
        {
            buildingScene = scene;
            try { Deferred(() => { if (builder != null) builder(); }); }
            finally { buildingScene = null; }
        }

        /// <summary>Runs seconds of frames.</summary>
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += frame) Step(frame);
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            // Here a long frame is neither clamped nor limited in fixed steps, unlike Unity, which
            // caps Time.deltaTime, and with it the catch-up of FixedUpdate steps, at
            // Time.maximumDeltaTime.
            Time.frameDelta = deltaTime * Time.timeScale;
            Time.frameTime += Time.frameDelta;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.live && !mb.started && !mb.isDestroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            fixedAccumulator += Time.frameDelta;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Each("FixedUpdate");
                    foreach (Rigidbody body in Live<Rigidbody>()) Guard(() => body.Step(Time.fixedDeltaTime));
                }
                finally { Time.inFixedStep = false; }
            }
            Each("Update");
            foreach (Animator animator in Live<Animator>())
            {
                if (!animator.enabled || animator.isDestroyed) continue;
                animator.Step(Time.frameDelta);
                foreach (MonoBehaviour mb in animator.GetComponents<MonoBehaviour>())
                {
                    if (mb.live && mb.started) Send(mb, "OnAnimatorIK", 0);
                }
            }
            Each("LateUpdate");
            SceneOps();
            Input.keysDown.Clear();
            Input.mousePressed = false;
        }

        /// <summary>A key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        public static void HoldMouse(bool held)
        {
            Input.mousePressed = held && !Input.mouseHeld;
            Input.mouseHeld = held;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touches.Clear();
            Input.touches.AddRange(touches);
        }

        /// <summary>Both sides get OnCollisionEnter; relativeVelocity is the other body's velocity less this one's.</summary>
        public static void Contact(Collider a, Collider b)
        {
            Rigidbody bodyA = a.attachedRigidbody;
            Rigidbody bodyB = b.attachedRigidbody;
            Vector3 va = bodyA != null ? bodyA.velocity : Vector3.zero;
            Vector3 vb = bodyB != null ? bodyB.velocity : Vector3.zero;
            // The single contact point is always the position of a's transform in this stub,
            // unlike Unity, which reports where the colliders actually touch.
            ContactPoint[] points = { new ContactPoint { point = a.transform.position } };
            Collision forA = new Collision { collider = b, rigidbody = bodyB, relativeVelocity = vb - va, contacts = points };
            Collision forB = new Collision { collider = a, rigidbody = bodyA, relativeVelocity = va - vb, contacts = points };
            Deliver(a, bodyA, "OnCollisionEnter", forA);
            Deliver(b, bodyB, "OnCollisionEnter", forB);
        }

        /// <summary>A collider entering a trigger: OnTriggerEnter on both.</summary>
        public static void Trigger(Collider trigger, Collider other)
        {
            Deliver(trigger, trigger.attachedRigidbody, "OnTriggerEnter", other);
            Deliver(other, other.attachedRigidbody, "OnTriggerEnter", trigger);
        }

        private static void Deliver(Collider collider, Rigidbody body, string message, object argument)
        {
            List<GameObject> targets = new List<GameObject> { collider.gameObject };
            if (body != null && body.gameObject != collider.gameObject) targets.Add(body.gameObject);
            foreach (GameObject target in targets)
            {
                if (!target.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>()) Send(mb, message, argument);
            }
        }

        /// <summary>OnApplicationPause and OnApplicationFocus for every live script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.live) Send(mb, "OnApplicationPause", paused);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.live) Send(mb, "OnApplicationFocus", !paused);
        }

        /// <summary>OnApplicationQuit for every live script, then PlayerPrefs is written.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.live) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Sets a field, private [SerializeField] ones too, as the engine's scene loader does.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        private static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        private static T[] Live<T>() where T : Component
        {
            return objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.live && mb.started && !mb.isDestroyed) Send(mb, message);
            }
        }

        /// <summary>Calls a message on the most derived class that declares it, private ones too.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            string key = mb.GetType().FullName + ":" + message + ":" + args.Length;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                method = FindMessage(mb.GetType(), message, args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            object[] values = method.GetParameters().Length == 0 ? null : args;
            try { method.Invoke(mb, values); }
            catch (Exception e) { Report(e); }
        }

        private static MethodInfo FindMessage(Type type, string message, int argc)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(Members).Where(m => m.Name == message && !m.IsGenericMethod).ToArray();
                MethodInfo exact = found.FirstOrDefault(m => m.GetParameters().Length == argc);
                MethodInfo bare = found.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (exact != null || bare != null) return exact ?? bare;
            }
            return null;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.homeScene = buildingScene ?? activeScene;
            if (deferred != null) deferred.Add(go);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (deferred != null)
            {
                if (!deferred.Contains(c.go)) deferred.Add(c.go);
            }
            else Life(mb);
        }

        /// <summary>Objects made inside the action wake (Awake, OnEnable) only once the action is over.</summary>
        private static void Deferred(Action create)
        {
            List<GameObject> outer = deferred;
            deferred = new List<GameObject>();
            List<GameObject> made = deferred;
            try { create(); }
            finally
            {
                deferred = outer;
                if (outer != null) outer.AddRange(made);
                else foreach (GameObject go in made) foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Life(mb);
            }
        }

        internal static void Refresh(Transform root)
        {
            if (deferred != null) return;
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) Life(mb);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (deferred == null) Life(mb);
        }

        private static void Life(MonoBehaviour mb)
        {
            if (mb.isDestroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            bool first = active && !mb.awoken;
            if (first)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool live = active && mb.enabled && !mb.isDestroyed;
            if (live && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
                if (first)
                {
                    // As in Unity, a starting object is told that the application has focus and runs.
                    Send(mb, "OnApplicationFocus", true);
                    Send(mb, "OnApplicationPause", false);
                }
            }
            else if (!live && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>
        /// Destruction takes effect at once in this stub, unlike Unity's Object.Destroy, which
        /// delays the actual destruction until after the current frame's update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) DestroyNow(obj);
        }

        private static void End(MonoBehaviour mb)
        {
            if (mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
            if (mb.awoken) Send(mb, "OnDestroy");
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            // A Transform given alone falls through to the last branch and is only marked
            // destroyed, while Unity refuses to destroy a Transform and logs an error instead.
            if (obj is GameObject go)
            {
                Transform[] tree = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in tree) foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) End(mb);
                if (!ReferenceEquals(go.transform.parentTransform, null)) go.transform.parentTransform.children.Remove(go.transform);
                foreach (Transform t in tree)
                {
                    t.gameObject.isDestroyed = true;
                    foreach (Component c in t.gameObject.components) c.isDestroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) End(mb);
                c.go.components.Remove(c);
                c.isDestroyed = true;
            }
            else obj.isDestroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.homeScene = keptScene;
        }

        internal static SceneData SceneOf(GameObject go)
        {
            return go.transform.root.gameObject.homeScene;
        }

        internal static GameObject[] RootsOf(SceneData scene)
        {
            return objects.Where(go => ReferenceEquals(go.transform.parentTransform, null) && go.homeScene == scene).ToArray();
        }

        internal static GameObject[] LiveObjects() { return objects.ToArray(); }

        internal static AsyncOperation LoadScene(string path, LoadSceneMode mode)
        {
            SceneData scene = new SceneData { name = Path.GetFileNameWithoutExtension(path), path = path };
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData other in scenes.ToArray()) UnloadScene(other);
                activeScene = scene;
            }
            scenes.Add(scene);
            AsyncOperation operation = new AsyncOperation();
            sceneOps.Add(new SceneOp { scene = scene, operation = operation });
            return operation;
        }

        internal static AsyncOperation UnloadScene(SceneData scene)
        {
            if (scene == null || !scene.loaded || !scenes.Contains(scene)) return null;
            scene.loaded = false;
            scenes.Remove(scene);
            if (activeScene == scene && scenes.Count > 0) activeScene = scenes[0];
            AsyncOperation operation = new AsyncOperation();
            sceneOps.Add(new SceneOp { scene = scene, operation = operation, unload = true });
            return operation;
        }

        private static void SceneOps()
        {
            foreach (SceneOp op in sceneOps.ToArray())
            {
                if (op.unload)
                {
                    foreach (GameObject root in RootsOf(op.scene)) DestroyNow(root);
                }
                else if (!op.built)
                {
                    Action builder;
                    if (!builders.TryGetValue(op.scene.path, out builder)) builder = anyBuilder;
                    Build(op.scene, builder);
                    op.built = true;
                    op.operation.progress = 0.9f;
                    continue;
                }
                else op.scene.loaded = true;
                sceneOps.Remove(op);
                op.operation.Finish();
            }
        }

        /// <summary>Instantiate: copies the object tree with its components and points references inside the copy at the copy.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Deferred(() =>
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
                if (ReferenceEquals(parent, null))
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
                else copy.transform.SetParent(parent, false);
            });
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.selfActive = source.selfActive;
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.go = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Members))
                {
#pragma warning disable SYSLIB0050
                    bool serialized = (field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), false);
#pragma warning restore SYSLIB0050
                    if (!engineType && (!serialized || typeof(Delegate).IsAssignableFrom(field.FieldType))) continue;
                    field.SetValue(copy, Remap(field.GetValue(source), map));
                }
            }
            if (source is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values are shared between the original and the copy here, such as a
            // List<int>, an array of non-Object elements or a serializable class. Unity's
            // Instantiate gives the copy its own copies of such serialized values.
            return value;
        }
    }
}
