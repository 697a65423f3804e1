// Stand-in for the Unity player loop: keeps the scene's objects, sends MonoBehaviour messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause)
// by reflection, runs coroutines and advances time by a fixed step each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Unity's deltaTime follows real frame time; here every frame advances time by this fixed
        /// 0.05 seconds, so twenty frames make one second.
        /// </summary>
        public const float FrameStep = 0.05f;

        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _messageCache = new Dictionary<(Type, string), MethodInfo>();
        static string _pendingScene;

        /// <summary>Exceptions thrown by messages and coroutines; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static int frameCount { get; private set; }
        internal static bool ResumeNextFrame;
        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action builder)
        {
            _sceneBuilders[name] = builder;
        }

        /// <summary>Drops every object and builds the named scene at once.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject root in _roots.ToList())
            {
                if (!root._keepOnLoad)
                {
                    DestroyNow(root);
                }
            }
            _coroutines.RemoveAll(c => c._owner == null);
            string previous = ActiveScene;
            ActiveScene = name;
            _sceneBuilders[name]();
            if (previous != null)
            {
                SceneManagement.SceneManager.Loaded(previous);
            }
        }

        internal static void LoadScene(string name)
        {
            _pendingScene = name;
        }

        /// <summary>Ends the game as the engine's quit does: every object is destroyed, with its OnDisable and OnDestroy.</summary>
        public static void Quit()
        {
            // Unity sends OnApplicationQuit before destroying objects; this stub sends no
            // OnApplicationQuit.
            foreach (GameObject root in _roots.ToList())
            {
                DestroyNow(root);
            }
        }

        /// <summary>Clears everything, as a fresh start of the player.</summary>
        public static void Reset()
        {
            Quit();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _pendingScene = null;
            ResumeNextFrame = false;
            Errors.Clear();
            Input.Clear();
            Time.time = 0f;
            frameCount = 0;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in _roots.ToList())
            {
                root.transform.Walk(all.Add);
            }
            return all.Where(go => !go._destroyed);
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return _roots.Where(go => !go._destroyed).ToList(); }
        }

        internal static bool IsLive(GameObject go)
        {
            return _roots.Contains(go);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go._destroyed && !_roots.Contains(go))
            {
                _roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            _roots.Remove(go);
        }

        internal static void ComponentAdded(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !PrefabView.Building && component.gameObject.activeInHierarchy)
            {
                Wake(behaviour);
            }
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour._awoken)
            {
                behaviour._awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour._onEnabled && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour._onEnabled = true;
                Send(behaviour, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour);
            if (behaviour._onEnabled)
            {
                behaviour._onEnabled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (PrefabView.Building)
            {
                return;
            }
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive)
            {
                return;
            }
            go.transform.Walk(child =>
            {
                foreach (MonoBehaviour behaviour in child._components.OfType<MonoBehaviour>().ToList())
                {
                    if (isActive && child.activeInHierarchy)
                    {
                        Wake(behaviour);
                    }
                    else if (!isActive)
                    {
                        Sleep(behaviour);
                    }
                }
            });
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour mono = behaviour as MonoBehaviour;
            if (mono == null || PrefabView.Building || !mono.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mono.enabled)
            {
                Wake(mono);
            }
            else if (mono._onEnabled)
            {
                mono._onEnabled = false;
                Send(mono, "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj._destroyed && !_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                // Unity refuses to destroy a Transform; this stub removes it like any other
                // component.
                Component component = (Component)obj;
                if (component is MonoBehaviour behaviour)
                {
                    Sleep(behaviour);
                    if (behaviour._awoken)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                }
                component._destroyed = true;
                component.gameObject._components.Remove(component);
                return;
            }
            List<GameObject> all = new List<GameObject>();
            go.transform.Walk(all.Add);
            foreach (GameObject each in all)
            {
                foreach (MonoBehaviour behaviour in each._components.OfType<MonoBehaviour>().ToList())
                {
                    Sleep(behaviour);
                }
            }
            foreach (GameObject each in all)
            {
                foreach (MonoBehaviour behaviour in each._components.OfType<MonoBehaviour>().ToList())
                {
                    if (behaviour._awoken)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                    behaviour._destroyed = true;
                }
                foreach (Component component in each._components)
                {
                    component._destroyed = true;
                }
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent._children.Remove(go.transform);
            }
            _roots.Remove(go);
            foreach (GameObject each in all)
            {
                each._destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { _owner = owner };
            coroutine._stack.Push(routine);
            Advance(coroutine);
            if (!coroutine._done)
            {
                _coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _coroutines.Where(c => c._owner == (object)owner))
            {
                coroutine._stopped = true;
            }
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine._waitFor = null;
            coroutine._waitUntil = 0f;
            while (coroutine._stack.Count > 0 && !coroutine._stopped)
            {
                IEnumerator top = coroutine._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Fail(e);
                    break;
                }
                if (!more)
                {
                    coroutine._stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine._stack.Push(nested);
                    continue;
                }
                // Only WaitForSeconds, nested enumerators and other Coroutines are told apart
                // here; unlike Unity, any other yielded value simply waits for the next frame's
                // coroutine pass.
                if (current is WaitForSeconds wait)
                {
                    coroutine._waitUntil = Time.time + wait._seconds;
                }
                else if (current is Coroutine inner)
                {
                    coroutine._waitFor = inner;
                }
                coroutine._waitFrame = frameCount;
                return;
            }
            coroutine._done = true;
        }

        static bool IsWaiting(Coroutine coroutine)
        {
            if (coroutine._waitFrame >= frameCount)
            {
                return true;
            }
            if (coroutine._waitFor is Coroutine inner && !inner._done && !inner._stopped)
            {
                return true;
            }
            return Time.time + 0.0001f < coroutine._waitUntil;
        }

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, OnGUI, then destruction.</summary>
        public static void Frame()
        {
            frameCount++;
            if (ResumeNextFrame)
            {
                ResumeNextFrame = false;
                ApplicationPause(false);
            }
            Time.deltaTime = FrameStep;
            Time.time += FrameStep;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour behaviour in live.Where(b => !b._started))
            {
                if (IsRunning(behaviour))
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
            // No FixedUpdate is sent here; Unity also runs FixedUpdate on its physics steps.
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour._started && IsRunning(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in _coroutines.ToList())
            {
                if (coroutine._stopped || coroutine._done || coroutine._owner._destroyed)
                {
                    _coroutines.Remove(coroutine);
                }
                else if (!IsWaiting(coroutine))
                {
                    Advance(coroutine);
                }
            }
            _coroutines.RemoveAll(c => c._done || c._stopped);
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour._started && IsRunning(behaviour))
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (IsRunning(behaviour))
                {
                    // Unity may call OnGUI several times a frame, once per GUI event; this stub
                    // calls it once.
                    Send(behaviour, "OnGUI");
                }
            }
            Input.Clear();
            GUILayout.Clear();
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Wait(float seconds)
        {
            float end = Time.time + seconds - 0.0001f;
            do
            {
                Frame();
            }
            while (Time.time < end);
        }

        /// <summary>Sends OnApplicationPause to every running behaviour, as when the app leaves or comes back.</summary>
        public static void ApplicationPause(bool pause)
        {
            // Unity can also send OnApplicationFocus around a pause; this stub sends only
            // OnApplicationPause.
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (IsRunning(behaviour))
                {
                    Send(behaviour, "OnApplicationPause", pause);
                }
            }
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour._destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            return AllObjects().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!_messageCache.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messageCache[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, args);
                // Unity runs only some messages, such as Start, as coroutines when they return an
                // IEnumerator; this stub starts a coroutine for any message that does.
                if (result is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
