// Stand-in for UnityEngine.Transform (Unity engine): parent and children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_parent))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Engine.s_roots.Remove(m_gameObject);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            else if (!m_gameObject.m_asset)
            {
                Engine.s_roots.Add(m_gameObject);
            }
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Sync(m_gameObject);
        }

        public void SetAsFirstSibling() { MoveSibling(true); }

        public void SetAsLastSibling() { MoveSibling(false); }

        private void MoveSibling(bool first)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(first ? 0 : m_parent.m_children.Count, this);
            }
            else if (Engine.s_roots.Remove(m_gameObject))
            {
                Engine.s_roots.Insert(first ? 0 : Engine.s_roots.Count, m_gameObject);
            }
        }

        // On a placeholder object missing children along the path are made as placeholders.
        public Transform Find(string name) { return FindPath(name, true); }

        public Transform FindChild(string name) { return FindPath(name, true); }

        internal Transform FindPath(string path, bool create)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in t.m_children)
                {
                    if (child.m_gameObject.name == part && !child.m_gameObject.m_destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!create || !t.m_gameObject.m_placeholder)
                    {
                        return null;
                    }
                    next = new GameObject(part, true, t.m_gameObject.m_asset, t).m_transform;
                }
                t = next;
            }
            return t;
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = Quaternion.Normalize(m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where setting right or up turns the transform to
        /// match. The same holds for up below.
        /// </summary>
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// Internal in this stub, while Unity exposes lossyScale publicly. Here it only multiplies
        /// the local scales up the parent chain and ignores rotation, whereas Unity's value also
        /// reflects rotated parents.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_localScale;
                for (Transform p = m_parent; p != null; p = p.m_parent)
                {
                    s = Vector3.Scale(s, p.m_localScale);
                }
                return s;
            }
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        // Turns by the Euler angles (degrees) about the local axes.
        public void Rotate(Vector3 eulers) { m_localRotation = Quaternion.Normalize(m_localRotation * Quaternion.Euler(eulers)); }

        // Old API: the angle is in radians, about a local axis.
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            m_localRotation = Quaternion.Normalize(m_localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis));
        }

        /// <summary>
        /// Internal in this stub, while Unity's TransformPoint is public. Both map a local point
        /// through scale, then rotation, then position, and then on up through each parent.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        /// <summary>
        /// Internal in this stub, while Unity's InverseTransformPoint is public. Here a zero scale
        /// axis gives 0 through Div, where a plain division would give infinity or NaN.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_parent == null ? point : m_parent.InverseTransformPoint(point);
            Vector3 d = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Div(d.x, m_localScale.x), Div(d.y, m_localScale.y), Div(d.z, m_localScale.z));
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        internal void CopyLocal(Transform to)
        {
            to.m_localPosition = m_localPosition;
            to.m_localRotation = m_localRotation;
            to.m_localScale = m_localScale;
            RectTransform from = this as RectTransform, rect = to as RectTransform;
            if (from != null && rect != null)
            {
                rect.sizeDelta = from.sizeDelta;
            }
        }

        // Hands place, parent and children over to the transform that replaces this one.
        internal void ReplaceWith(Transform to)
        {
            CopyLocal(to);
            to.m_gameObject = m_gameObject;
            to.m_parent = m_parent;
            if (m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(this)] = to;
            }
            foreach (Transform child in m_children)
            {
                child.m_parent = to;
                to.m_children.Add(child);
            }
            m_children.Clear();
            m_parent = null;
            m_destroyed = true;
        }
    }
}
