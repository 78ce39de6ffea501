// Stand-in for UnityEngine.GameObject (Unity engine): a named, tagged node of the hierarchy
// holding its components, the first always its Transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _keepOnLoad, _isAsset;

        /// <summary>A new active root object of the scene, with a plain Transform.</summary>
        public GameObject(string name) : this(name, typeof(Transform), true) { }

        internal GameObject(string name, Type transformType, bool inScene)
        {
            this.name = name;
            Attach((Component)Activator.CreateInstance(transformType, true));
            if (inScene) Host.AddRoot(this);
        }

        public Transform transform => (Transform)_components[0];

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => _activeSelf;

        /// <summary>False under an inactive parent, and for prefab assets (Host.NewPrefab).</summary>
        public bool activeInHierarchy
            => _activeSelf && (transform._parent != null ? transform._parent.gameObject.activeInHierarchy : !_isAsset);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            if (value) AwakeTree();
            else Host.StopInactiveCoroutines();
        }

        /// <summary>
        /// By path from a root ("[UI]/Canvas/Panel/"; empty segments ignored), inactive objects
        /// included. A single name not found among the roots is looked for at any depth.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            Transform found = Transform.FindPath(Host.Roots.Select(r => r.transform), parts, 0);
            if (found == null && parts.Length == 1 && !name.StartsWith("/"))
                return Host.Walk().FirstOrDefault(go => go.name == parts[0]);
            return found?.gameObject;
        }

        /// <summary>The first active object with the tag, in hierarchy order.</summary>
        public static GameObject FindWithTag(string tag) => Host.Walk().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T found) return found;
            return default;
        }

        public Component GetComponent(Type type) => _components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adding a RectTransform replaces the Transform, keeping its place, values and children.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(transform) ? transform : transform.ReplaceWith((Transform)Activator.CreateInstance(type, true));
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb && activeInHierarchy && !Host.Building) mb.DoAwake();
            return c;
        }

        internal Component Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        /// <summary>Awake for every behaviour not yet awake on the active objects of this subtree.</summary>
        internal void AwakeTree()
        {
            if (Host.Building) return;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._awoken && Alive(mb) && activeInHierarchy) mb.DoAwake();
            foreach (Transform child in transform._children.ToArray())
                if (activeInHierarchy) child.gameObject.AwakeTree();
        }
    }
}
