// Stand-in for Unity's Transform and RectTransform: an ordered hierarchy whose world points come
// from the parent chain's position, rotation and scale, with the members that src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Read-only here, unlike Unity, where assigning parent re-parents as SetParent(parent,
        /// true) does. In this stub SetParent is the only way to move an object.
        /// </summary>
        public Transform parent { get { return parentField; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A child by name or by a path of names, inactive ones included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentField == null ? inParent : parentField.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>
        /// Moves this object under parent (the scene root when null), keeping its world pose unless
        /// told not to; an object that becomes active or inactive by the move is woken or put to sleep.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentField == null) Player.roots.Remove(gameObject);
            else parentField.children.Remove(this);
            parentField = parent;
            if (parent == null) Player.roots.Add(gameObject);
            else parent.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 p = parent == null ? Vector3.one : parent.lossyScale;
                position = pos;
                rotation = rot;
                localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Player.Activate(gameObject);
            if (was && !now) Player.Deactivate(gameObject);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void LookAt(Transform target)
        {
            Vector3 forward = target.position - position;
            if (forward.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(forward, Vector3.up);
        }
    }

    /// <summary>
    /// Adds nothing to Transform here. Unity's RectTransform carries anchors, pivot and size, none
    /// of which exist in this stub.
    /// </summary>
    public class RectTransform : Transform { }
}
