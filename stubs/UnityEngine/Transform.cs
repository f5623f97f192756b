// Stand-in for UnityEngine.Transform: parent, children, position/localPosition/localScale (no rotation maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Stored exactly as given; Unity normalises the angles it reads back into 0 to 360 and
        /// turns the object by them.
        /// </summary>
        public Vector3 eulerAngles { get; set; }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, m_parent))
            {
                return;
            }
            Vector3 world = position;
            Engine.ChangeHierarchy(gameObject, () =>
            {
                if (!ReferenceEquals(m_parent, null))
                {
                    m_parent.m_children.Remove(this);
                }
                m_parent = newParent;
                if (!ReferenceEquals(newParent, null))
                {
                    newParent.m_children.Add(this);
                }
            });
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.m_parent, null))
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_parent, null) ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                return ReferenceEquals(m_parent, null) ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition);
            }
            set
            {
                if (ReferenceEquals(m_parent, null))
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = m_parent.lossyScale;
                Vector3 d = value - m_parent.position;
                localPosition = new Vector3(Divide(d.x, scale.x), Divide(d.y, scale.y), Divide(d.z, scale.z));
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }
    }
}
