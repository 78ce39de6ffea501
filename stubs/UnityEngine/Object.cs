// Stand-in for UnityEngine.Object (Unity engine): the base of what the engine owns. A destroyed
// object compares equal to null and is false as a bool; Instantiate deep-copies a GameObject
// hierarchy (see Cloner); Destroy takes effect at the end of the frame.
namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        /// <summary>The copy keeps the original's local position and scale under the parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, null, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Cloner.Clone(original, null, position, rotation);

        public static void Destroy(Object obj)
        {
            if (obj != null) Host.DestroyAtEndOfFrame(obj);
        }

        /// <summary>Keeps the object's GameObject through scene loads (when it is a root).</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go._keepOnLoad = true;
        }

        internal static bool Alive(Object o) => (object)o != null && !o._destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;
    }
}
