// Stand-in for Unity's player loop: the host API (scenes, prefabs, frames, input) and the lifecycle messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...) sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();     // creation order
        internal static readonly List<Component> components = new List<Component>();   // creation order
        internal static bool building;      // a scene builder is running
        internal static double time;        // scaled game time
        internal static double unscaledTime;

        static readonly List<string> sceneNames = new List<string>();
        static readonly List<System.Action> sceneBuilders = new List<System.Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Exception> exceptions = new List<Exception>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        static string sceneToLoad;

        /// <summary>Real time per frame (seconds).</summary>
        public static float FrameStep { get; set; } = 0.02f;

        public static bool QuitRequested { get; internal set; }

        public static string CurrentSceneName { get; private set; }

        /// <summary>Exceptions thrown by game code inside lifecycle messages, coroutines, button presses and ad
        /// callbacks (Unity logs them and goes on; so does the stand-in, and keeps them here).</summary>
        public static IReadOnlyList<Exception> Exceptions
        {
            get { return exceptions; }
        }

        /// <summary>Forgets every object (no messages), scene, time, input, ad and random state.</summary>
        public static void Reset(string persistentDataPath, int seed)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            Coroutines.Clear();
            destroyQueue.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            executionOrder.Clear();
            exceptions.Clear();
            sceneToLoad = null;
            CurrentSceneName = null;
            building = false;
            time = 0;
            unscaledTime = 0;
            Time.Reset();
            Input.Reset();
            Random.InitState(seed);
            Advertisement.Reset();
            AudioListener.volume = 1f;
            EventSystem.current = EventSystem.CreateDefault();
            Application.persistentDataPath = persistentDataPath;
            QuitRequested = false;
        }

        /// <summary>Registers a scene builder; registration order gives the scene index.</summary>
        public static void RegisterScene(string name, System.Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        /// <summary>Project Settings' Script Execution Order: components of a type with a lower order start first.</summary>
        public static void SetExecutionOrder(Type type, int order)
        {
            executionOrder[type] = order;
        }

        /// <summary>A GameObject outside every scene (no lifecycle, not found, never unloaded).</summary>
        public static GameObject NewPrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.rootKind = ObjectKind.Prefab;
            prefab.pending = false;
            return prefab;
        }

        /// <summary>Loads a scene now: the current scene's objects are destroyed (kept ones stay), the builder runs,
        /// then Awake/OnEnable of what it made, then OnLevelWasLoaded(index) to every active object.</summary>
        public static void LoadScene(string name)
        {
            int index = sceneNames.IndexOf(name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' is not registered.");
            }
            sceneToLoad = null;
            var sceneRoots = objects.FindAll(o => o.transform.m_Parent is null && o.rootKind == ObjectKind.Scene);
            DestroyObjects(sceneRoots);
            bool isFirstScene = CurrentSceneName == null;   // as Unity, the startup scene gets no OnLevelWasLoaded
            CurrentSceneName = name;
            building = true;
            try
            {
                sceneBuilders[index]();
            }
            finally
            {
                building = false;
            }
            var built = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
            foreach (GameObject o in objects)
            {
                if (o.pending)
                {
                    o.pending = false;
                    built.Add(o);
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (built.Contains(c.m_GameObject))
                {
                    Sync(c);
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (!isFirstScene && !c.destroyed && c.awoken && IsLive(c.m_GameObject))
                {
                    Send(c, "OnLevelWasLoaded", index);
                }
            }
        }

        /// <summary>One frame: input, Start, FixedUpdate (if timeScale > 0), Update, coroutines, LateUpdate,
        /// ad results, then queued Destroy and the queued scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += FrameStep;
            Input.BeginFrame();

            RunStarts();
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            Coroutines.Tick();
            Broadcast("LateUpdate");
            Advertisement.AnswerPending();

            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!obj.destroyed)
                {
                    DestroyNow(obj);
                }
            }
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                LoadScene(sceneToLoad);
            }
        }

        /// <summary>Runs frames for that much real time: ceil(seconds / FrameStep) frames.</summary>
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / (double)FrameStep - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>A touch that Began, seen by Input during the next frame only.</summary>
        public static void Tap()
        {
            Input.QueueTouch(TouchPhase.Began);
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.QueueKey(key);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active and enabled MonoBehaviour.</summary>
        public static void SetApplicationPause(bool paused)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.IsActiveAndEnabled)
                {
                    Send(c, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Every live GameObject of the scene and the kept ones (active or not), in creation order.</summary>
        public static List<GameObject> AllGameObjects()
        {
            return objects.FindAll(InWorld);
        }

        /// <summary>The first active GameObject with that name (scene and kept), or null.</summary>
        public static GameObject FindActive(string name)
        {
            return objects.Find(o => o.m_Name == name && InWorld(o) && o.activeInHierarchy);
        }

        // ---- internals: membership ----

        internal static void RequestScene(string name)
        {
            if (sceneNames.IndexOf(name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            sceneToLoad = name;
        }

        /// <summary>In the loaded scene or kept (not a prefab, not destroyed).</summary>
        internal static bool InWorld(GameObject go)
        {
            return !go.destroyed && go.Kind != ObjectKind.Prefab;
        }

        /// <summary>Gets lifecycle messages: in the world, built, active in hierarchy.</summary>
        internal static bool IsLive(GameObject go)
        {
            return InWorld(go) && !go.pending && go.activeInHierarchy;
        }

        internal static bool IsFindable(Component c)
        {
            return !c.destroyed && InWorld(c.m_GameObject) && c.m_GameObject.activeInHierarchy
                && (!(c is Behaviour b) || b.enabled);
        }

        // ---- internals: lifecycle ----

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.</summary>
        internal static void Sync(Component c)
        {
            if (c.destroyed || c.m_GameObject is null || c.waking)
            {
                return;   // (while its Awake runs, the Sync that called Awake finishes the job)
            }
            if (!IsLive(c.m_GameObject))
            {
                if (c.enabledCalled)
                {
                    c.enabledCalled = false;
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour mb && !c.m_GameObject.pending)
                {
                    Coroutines.StopAll(mb);
                }
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                c.waking = true;
                Send(c, "Awake");
                c.waking = false;
                if (c.destroyed || !IsLive(c.m_GameObject))
                {
                    return;
                }
            }
            bool on = !(c is Behaviour b) || b.enabled;
            if (on && !c.enabledCalled)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable");
            }
            else if (!on && c.enabledCalled)
            {
                c.enabledCalled = false;
                Send(c, "OnDisable");
            }
        }

        /// <summary>Syncs every component of the object and its children (after activation or re-parenting).</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in Subtree(go))
            {
                Sync(c);
            }
        }

        static List<Component> Subtree(GameObject go)
        {
            var gos = new List<GameObject>();
            AddObjects(go, gos);
            return gos.SelectMany(o => o.m_Components).ToList();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Component c in components.Where(c => !c.started).OrderBy(c => executionOrder.GetValueOrDefault(c.GetType())).ToArray())
                {
                    if (!c.started && c.awoken && c.enabledCalled && !c.destroyed && IsLive(c.m_GameObject))
                    {
                        c.started = true;
                        any = true;
                        if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.started && c.enabledCalled && !c.destroyed && FindMessage(c.GetType(), message, 0) != null && IsLive(c.m_GameObject))
                {
                    Send(c, message);
                }
            }
        }

        /// <summary>Calls the message method if the component's class (or a base class) declares it.</summary>
        internal static object Send(Component c, string message, params object[] args)
        {
            MethodInfo method = FindMessage(c.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, c, message);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            if (!messages.TryGetValue((type, message), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                messages[(type, message)] = found;
            }
            return found;
        }

        internal static void LogException(Exception e, Object context, string where)
        {
            exceptions.Add(e);
            string source = context is null ? "" : " (" + context.GetType().Name + "." + where + ")";
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + source);
        }

        // ---- internals: destroying ----

        internal static void QueueDestroy(Object obj)
        {
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyObjects(new List<GameObject> { go });
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    return;   // a Transform goes with its GameObject
                }
                DestroyComponents(new List<Component> { c });
                c.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>OnDisable for all, then OnDestroy for all that woke, then gone (with their children).</summary>
        static void DestroyObjects(List<GameObject> roots)
        {
            var gos = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                if (!root.destroyed)
                {
                    AddObjects(root, gos);
                }
            }
            DestroyComponents(gos.SelectMany(o => o.m_Components).ToList());
            foreach (GameObject root in roots)
            {
                Transform parent = root.transform.m_Parent;
                if (!(parent is null))
                {
                    parent.m_Children.RemoveAll(x => ReferenceEquals(x, root.transform));
                    root.transform.m_Parent = null;
                }
            }
            foreach (GameObject go in gos)
            {
                go.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void AddObjects(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                AddObjects(child.m_GameObject, list);
            }
        }

        static void DestroyComponents(List<Component> list)
        {
            foreach (Component c in list)
            {
                if (c.enabledCalled && !c.destroyed)
                {
                    c.enabledCalled = false;
                    Send(c, "OnDisable");
                }
            }
            foreach (Component c in list)
            {
                if (c.awoken && !c.destroyed)
                {
                    Send(c, "OnDestroy");
                }
            }
            foreach (Component c in list)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
            }
            components.RemoveAll(x => x.destroyed);
        }
    }
}
