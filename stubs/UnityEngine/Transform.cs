// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): parent, ordered children,
// local position and scale. Rotation is kept but not applied (there is no rotation math here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [SerializeField] internal Quaternion _localRotation = Quaternion.identity;

        [field: SerializeField] public Vector3 localPosition { get; set; }

        [field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        internal Vector3 lossyScale => _parent == null ? localScale : Mul(_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = Mul(point, localScale) + localPosition;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (_parent == null ? point : _parent.InverseTransformPoint(point)) - localPosition;
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>The child goes last among the new parent's children; a null parent makes it a root.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            Vector3 world = position, scale = lossyScale;
            if (_parent != null) _parent._children.Remove(this);
            else Host.RemoveRoot(gameObject);
            _parent = parent;
            if (parent != null) parent._children.Add(this);
            else Host.AddRoot(gameObject);
            if (worldPositionStays)
            {
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                position = world;
            }
            gameObject.AwakeTree();
        }

        /// <summary>By relative path ("Panel/label"), inactive children included.</summary>
        public Transform Find(string path)
        {
            string[] parts = path.Split('/', System.StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? this : FindPath(_children, parts, 0);
        }

        internal static Transform FindPath(IEnumerable<Transform> level, string[] parts, int i)
        {
            foreach (Transform t in level)
                if (t.name == parts[i])
                {
                    Transform found = i + 1 == parts.Length ? t : FindPath(t._children, parts, i + 1);
                    if (found != null) return found;
                }
            return null;
        }

        /// <summary>Over a snapshot of the children, so destroying or moving them inside the loop is safe.</summary>
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        internal Transform ReplaceWith(Transform t)
        {
            t._gameObject = gameObject;
            t.localPosition = localPosition;
            t.localScale = localScale;
            t._localRotation = _localRotation;
            t._parent = _parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = t;
            foreach (Transform child in _children) child._parent = t;
            t._children.AddRange(_children);
            gameObject._components[0] = t;
            _destroyed = true;
            return t;
        }

        private static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    /// <summary>A Transform with a size; the anchored position is the local position's x and y.</summary>
    public class RectTransform : Transform
    {
        [field: SerializeField] public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            // Anchors play no part here; in Unity anchoredPosition is measured from the anchor
            // reference point, so the two agree only when that point sits at the parent's pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
