// Stand-in for Unity's Transform (not Unity): a hierarchy of positions, rotations and scales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Transform: it stores local position, rotation and scale, and derives world
    /// position and rotation by walking up the parent chain and multiplying scales and rotations.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        Vector3 LossyScale
        {
            get
            {
                var s = parent_ == null ? Vector3.one : parent_.LossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        Vector3 TransformPoint(Vector3 local)
        {
            var s = LossyScale;
            return position + rotation * new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
            set
            {
                if (parent_ == null) { localPosition = value; return; }
                var s = parent_.LossyScale;
                var v = Quaternion.Inverse(parent_.rotation) * (value - parent_.position);
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
            set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        internal Vector3 lossyScale { get { return LossyScale; } }

        public Transform parent
        {
            get { return parent_; }
            set
            {
                if (parent_ == value) return;
                // Reparenting here keeps only the world position. Unity's parent setter also keeps
                // the world rotation and scale.
                var world = position;
                if (parent_ != null) parent_.children.Remove(this);
                parent_ = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction);
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            var t = (Transform)source;
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }
}
