// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform — the hierarchy and the
// composition of position, rotation and scale through it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NoCopy] internal Transform parent_;
        [NoCopy] internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public Transform root { get { return parent_ == null ? this : parent_.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public bool IsChildOf(Transform parent) { return this == parent || (parent_ != null && parent_.IsChildOf(parent)); }
        /// <summary>
        /// Enumerates a copy of the child list, so reparenting or removing children inside a
        /// foreach leaves the loop intact here; Unity's enumerator reads the live children by
        /// index, so moving a child out during the loop skips the next one.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 position
        {
            get { return parent_ == null ? localPos : parent_.TransformPoint(localPos); }
            set { localPos = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRot : parent_.rotation * localRot; }
            set { localRot = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies local scales axis by axis up the parents and ignores their rotations; Unity's
        /// lossyScale is taken from the world matrix, so the two can differ under a rotated parent
        /// with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale { get { return parent_ == null ? scale : Vector3.Scale(parent_.lossyScale, scale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(scale, p);
            return parent_ == null ? v : parent_.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRot) * ((parent_ == null ? p : parent_.InverseTransformPoint(p)) - localPos);
            return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves under the new parent (null: a root in the scene it was in), keeping its world placement if asked.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parent_) return;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            GameObject top = root.gameObject;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = parent;
            if (parent == null)
            {
                go.home = top.home;
                go.prefab = top.prefab;
            }
            else parent.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                scale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
            go.Refresh();
        }

        /// <summary>A child by name, or a path of names joined by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Replaces this Transform on its object with a RectTransform holding the same place and children.</summary>
        internal void BecomeRect()
        {
            var rt = new RectTransform { parent_ = parent_, children = children, localPos = localPos, localRot = localRot, scale = scale };
            if (parent_ != null) parent_.children[parent_.children.IndexOf(this)] = rt;
            foreach (Transform c in children) c.parent_ = rt;
            go.Attach(rt);
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        Vector2 size = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>Taken as the local position in the plane (anchors meet at the parent's pivot).</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Rect rect { get { return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y); } }
    }
}
