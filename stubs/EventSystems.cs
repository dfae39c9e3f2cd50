// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: which UI object is selected (none unless set).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem fallback = CreateDefault();
        static EventSystem m_Current = fallback;

        GameObject m_Selected;

        /// <summary>The enabled EventSystem of the scene, else one the stand-in keeps (never null).</summary>
        public static EventSystem current
        {
            get { return m_Current; }
            set { m_Current = value is null ? fallback : value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_Selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_Selected = selected;
        }

        /// <summary>A fresh EventSystem attached to nothing (Engine.Reset makes it current).</summary>
        internal static EventSystem CreateDefault()
        {
            fallback = new EventSystem();
            return fallback;
        }

        private void OnEnable()
        {
            m_Current = this;
        }

        private void OnDisable()
        {
            if (ReferenceEquals(m_Current, this))
            {
                m_Current = fallback;
            }
        }
    }
}
