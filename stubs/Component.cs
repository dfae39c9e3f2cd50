// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: what is attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken;          // Awake has run (or runs)
        internal bool waking;          // Awake is running
        internal bool enabledCalled;   // OnEnable has run and OnDisable not since
        internal bool started;         // Start has run

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>A component that can be enabled and disabled (OnEnable/OnDisable, Update only while enabled).</summary>
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.Sync(this);
                }
            }
        }

        internal bool IsActiveAndEnabled
        {
            get { return m_Enabled && !(m_GameObject is null) && Engine.IsLive(m_GameObject); }
        }
    }
}
