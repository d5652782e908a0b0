// Stand-in for the game engine's runtime (UnityEngine): keeps the scene's objects, calls their
// messages by name and runs the player loop. RunFrames is the start's and the tests' way to play.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>One frame of unscaled time.</summary>
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static float _fixedTime;

        /// <summary>True while a scene is being built: Awake waits for the end of the load.</summary>
        internal static bool loading;

        internal static IEnumerable<GameObject> sceneObjects
        {
            get
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (!go.destroyed && !go.isPrefab) yield return go;
                }
            }
        }

        /// <summary>A new object made outside the scene: it and its children never awake or update.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefabRoot = true };

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        public static void RunSeconds(float seconds) => RunFrames((int)Math.Round(seconds / FrameTime));

        private static void RunFrame()
        {
            Input.BeginFrame();
            StartNew();

            _fixedTime += FrameTime * Time.timeScale;
            while (Time.fixedDeltaTime > 0f && _fixedTime >= Time.fixedDeltaTime * 0.9999f)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }

            // Each Update frame lasts exactly FrameTime times timeScale, unlike Unity, where
            // deltaTime follows the real time that has passed.
            Time.deltaTime = FrameTime * Time.timeScale;
            StartNew();
            // No LateUpdate or coroutine step follows Update here, unlike Unity's player loop.
            Send("Update");

            DestroyPending();
            SceneManager.LoadPending();
        }

        internal static void Register(GameObject go) => _objects.Add(go);
        internal static void Register(MonoBehaviour b) => _behaviours.Add(b);

        private static bool Runs(MonoBehaviour b) =>
            !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.isPrefab;

        private static void StartNew()
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (b.started && Runs(b)) Call(b, message);
            }
        }

        /// <summary>Calls a message on every awake behaviour of the object.</summary>
        internal static void SendTo(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, message, arg);
            }
        }

        /// <summary>A new component awakes at once if its object is active, else when it turns active.</summary>
        internal static void OnAdded(Component c)
        {
            if (c is MonoBehaviour b && !b.gameObject.isPrefab)
            {
                if (loading) _pendingAwake.Add(b);
                else if (b.gameObject.activeInHierarchy) Awake(b);
            }
        }

        internal static void OnActivated(GameObject go)
        {
            if (loading || go.isPrefab) return;
            // Activation only awakes behaviours; no OnEnable is sent, unlike Unity, which sends
            // OnEnable to enabled behaviours each time they turn active.
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                Awake(b);
        }

        internal static void AwakeAll(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.destroyed && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy) Awake(b);
            }
        }

        internal static void AwakeOrDefer(IEnumerable<MonoBehaviour> behaviours)
        {
            if (loading) _pendingAwake.AddRange(behaviours);
            else AwakeAll(behaviours);
        }

        internal static void EndLoad()
        {
            loading = false;
            MonoBehaviour[] pending = _pendingAwake.ToArray();
            _pendingAwake.Clear();
            AwakeAll(pending);
        }

        private static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        private static void DestroyPending()
        {
            Object[] list = _toDestroy.ToArray();
            _toDestroy.Clear();
            foreach (Object obj in list)
            {
                if (obj is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    // A component destroyed on its own gets no OnDestroy here, unlike Unity, which
                    // calls it on an awoken MonoBehaviour.
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            Purge();
        }

        /// <summary>Destroys every object, scene and prefab alike.</summary>
        internal static void DestroyAll()
        {
            foreach (GameObject go in _objects) MarkDestroyed(go);
            _toDestroy.Clear();
            _pendingAwake.Clear();
            Purge();
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
            {
                // Only OnDestroy is sent; Unity first sends OnDisable to enabled, active
                // behaviours.
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        private static void Purge()
        {
            _objects.RemoveAll(go => go.destroyed);
            _behaviours.RemoveAll(b => b.destroyed);
        }

        private static void Call(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo method = FindMessage(b.GetType(), message, arg != null);
            if (method == null) return;
            try
            {
                method.Invoke(b, arg != null ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                // An exception in a message propagates out of RunFrames, unlike Unity, which logs
                // it and goes on calling the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>The most derived declaration of the message, private ones too.</summary>
        private static MethodInfo FindMessage(Type type, string message, bool hasArg)
        {
            if (_messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == (hasArg ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            _messages[(type, message)] = found;
            return found;
        }
    }
}
