// Not Unity's: the host API for the example and the tests. It plays the Unity player's part:
// it keeps the scene's root objects, runs frames (Start, Update, invokes, coroutines, then
// end-of-frame destroys and scene loads), sets the mouse and the window, delivers messages,
// builds scenes and resets the whole world between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<(MonoBehaviour target, string method, float due)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string _sceneToLoad;
        private static int _frame, _building;

        /// <summary>Once a frame, after Update, invokes and coroutines, before the end-of-frame destroys.</summary>
        public static event Action Frame;

        /// <summary>Raised by ResetWorld, so stand-ins can clear their statics.</summary>
        public static event Action Reset;

        /// <summary>Set by Application.Quit; cleared by ResetWorld.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The scene's root objects in creation order (a snapshot).</summary>
        public static IReadOnlyList<GameObject> Roots => _roots.ToArray();

        /// <summary>True while Build runs: Awake waits until the builder is done.</summary>
        public static bool Building => _building > 0;

        public static void RegisterScene(string name, Action builder) => _scenes[name] = builder;

        /// <summary>
        /// Runs the builder as a scene load does: the objects it makes get their Awake only when it
        /// is done, so inspector values can be set after AddComponent.
        /// </summary>
        public static void Build(Action builder)
        {
            _building++;
            try { builder(); }
            finally { _building--; }
            if (_building == 0)
                foreach (GameObject root in _roots.ToArray()) root.AwakeTree();
        }

        /// <summary>
        /// A prefab asset: not in the scene, inactive in the hierarchy, never updated or awoken;
        /// Instantiate it for a live copy. Children parented under it become part of it.
        /// </summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, typeof(Transform), false) { _isAsset = true };

        public static void RunFrame(float dt)
        {
            _frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            List<MonoBehaviour> behaviours = Behaviours().ToList();
            foreach (MonoBehaviour mb in behaviours)
                if (!mb._started && Runs(mb))
                {
                    mb._started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            foreach (MonoBehaviour mb in behaviours)
                if (mb._started && Runs(mb)) Call(mb, "Update");
            foreach (var invoke in _invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                _invokes.Remove(invoke);
                if (invoke.target != null) Call(invoke.target, invoke.method);
            }
            StopInactiveCoroutines();
            foreach (Coroutine co in _coroutines.ToArray())
                if (!co._done && co._frame != _frame && !co.Waiting) Step(co);
            _coroutines.RemoveAll(co => co._done);
            Frame?.Invoke();
            while (_toDestroy.Count > 0)
            {
                Object[] batch = _toDestroy.ToArray();
                _toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (_sceneToLoad != null)
            {
                string scene = _sceneToLoad;
                _sceneToLoad = null;
                foreach (GameObject root in _roots.ToArray())
                    if (!root._keepOnLoad) DestroyNow(root);
                if (_scenes.TryGetValue(scene, out Action builder)) Build(builder);
                else Debug.LogError($"Scene '{scene}' couldn't be loaded: the host registered no such scene.");
            }
        }

        /// <summary>The mouse button 0 state and position Input reports.</summary>
        public static void SetMouse(bool down, Vector2 position)
        {
            Input._mouseDown = down;
            Input.mousePosition = position;
        }

        /// <summary>Sets Screen's size and sends OnRectTransformDimensionsChange to all.</summary>
        public static void Resize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
            SendMessageToAll("OnRectTransformDimensionsChange");
        }

        /// <summary>Calls the method (private ones too) on every live, awake behaviour of an active object that has it.</summary>
        public static void SendMessageToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (mb != null && mb._awoken && mb.gameObject.activeInHierarchy) Call(mb, method, args);
        }

        /// <summary>
        /// Destroys every object now, DontDestroyOnLoad ones included, drops pending destroys,
        /// invokes, coroutines and scene load, resets Time, the mouse and the screen, then raises Reset.
        /// </summary>
        public static void ResetWorld()
        {
            foreach (GameObject root in _roots.ToArray()) DestroyNow(root);
            _roots.Clear();
            _toDestroy.Clear();
            _invokes.Clear();
            _coroutines.Clear();
            _sceneToLoad = null;
            _frame = 0;
            Time.time = Time.deltaTime = 0;
            SetMouse(false, Vector2.zero);
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.fullScreen = false;
            QuitRequested = false;
            Reset?.Invoke();
        }

        /// <summary>Every object of the scene, depth first, roots in creation order.</summary>
        internal static IEnumerable<GameObject> Walk()
        {
            var stack = new Stack<Transform>(_roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t._children.Count - 1; i >= 0; i--) stack.Push(t._children[i]);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours() => Walk().ToList().SelectMany(go => go._components.OfType<MonoBehaviour>());

        private static bool Runs(MonoBehaviour mb) => mb != null && mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void AddRoot(GameObject go) => _roots.Add(go);

        internal static void RemoveRoot(GameObject go) => _roots.Remove(go);

        internal static void DestroyAtEndOfFrame(Object obj) => _toDestroy.Add(obj);

        internal static void LoadSceneAtEndOfFrame(string name) => _sceneToLoad = name;

        internal static void AddInvoke(MonoBehaviour target, string method, float delay) => _invokes.Add((target, method, Time.time + delay));

        private static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                if (t._parent != null) t._parent._children.Remove(t);
                else _roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else obj._destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components) c._destroyed = true;
            foreach (Transform child in go.transform._children) MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in _coroutines)
                if (co._owner == null || !co._owner.gameObject.activeInHierarchy) co._done = true;
        }

        private static void Step(Coroutine co)
        {
            co._frame = _frame;
            co._wait = null;
            while (co._stack.Count > 0)
            {
                IEnumerator top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more) co._stack.Pop();
                else if (top.Current is IEnumerator nested) co._stack.Push(nested);
                else
                {
                    co._wait = top.Current;
                    return;
                }
            }
            co._done = true;
        }

        /// <summary>Calls a message by name, private ones included; null if the target has none. Exceptions are logged, as Unity does.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!_methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                _methods[key] = method;
            }
            try { return method?.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
