// Stand-in for Unity's UnityEngine.Transform and RectTransform: a simple 2D hierarchy
// (world position = parent's world position + local position; scale and rotation do not move children).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent is null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_Parent is null ? m_LocalRotation : Quaternion.Multiply(m_Parent.rotation, m_LocalRotation); }
            set { m_LocalRotation = m_Parent is null ? value : Quaternion.Multiply(Quaternion.Conjugate(m_Parent.rotation), value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!(t.m_Parent is null))
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, unlike
            // Unity, which throws UnityException.
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this object under parent (null: to the top of its scene). The object then belongs
        /// where its new root belongs (scene, kept or prefab) and gets OnEnable/OnDisable as needed.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform t = parent; !(t is null); t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    return;   // would make a loop
                }
            }
            bool wasLive = Engine.IsLive(m_GameObject);
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            ObjectKind oldKind = m_GameObject.Kind;
            if (!(m_Parent is null))
            {
                m_Parent.m_Children.RemoveAt(m_Parent.m_Children.FindIndex(t => ReferenceEquals(t, this)));
            }
            m_Parent = parent;
            if (parent is null)
            {
                m_GameObject.rootKind = oldKind;
            }
            else
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (Engine.IsLive(m_GameObject) != wasLive)
            {
                Engine.Refresh(m_GameObject);
            }
        }

        public void SetAsLastSibling()
        {
            // A root object is left where it is in this stub, unlike Unity, which also moves a
            // root object to the end of its scene's root objects.
            if (!(m_Parent is null))
            {
                List<Transform> siblings = m_Parent.m_Children;
                siblings.RemoveAt(siblings.FindIndex(t => ReferenceEquals(t, this)));
                siblings.Add(this);
            }
        }

        internal void CopyLocalFrom(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }
    }

    /// <summary>A UI transform: anchoredPosition is the local position's x and y; rect is centred on the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            // The size is sizeDelta alone here. In Unity it is sizeDelta plus the part of the
            // parent's size spanned by the anchors, so the two agree only when the anchors
            // coincide.
            get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }
}
