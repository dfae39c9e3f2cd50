// Stand-in for Unity's Animator, RuntimeAnimatorController and AnimatorStateInfo: named states with a length
// and an optional next state, timed in scaled game time while the animator's object is active.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animator's states (an asset shared by every animator that uses it).</summary>
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            internal string name;
            internal float length;
            internal string next;
        }

        internal readonly List<State> states = new List<State>();

        /// <summary>Adds a state; the first one added is the default state. A state with next switches to it
        /// when it has played once (normalizedTime reaches 1); one without holds.</summary>
        public void AddState(string name, float length, string next = null)
        {
            states.Add(new State { name = name, length = length, next = next });
        }

        internal State Find(string name)
        {
            return states.Find(s => s.name == name);
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        RuntimeAnimatorController.State state;   // null: the controller's default state
        float elapsed;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                state = null;
                elapsed = 0f;
            }
        }

        RuntimeAnimatorController.State Current
        {
            get
            {
                if (state == null && !(m_Controller is null) && m_Controller.states.Count > 0)
                {
                    state = m_Controller.states[0];
                }
                return state;
            }
        }

        /// <summary>Goes to the state (from its start unless it is already the current state). Unknown states are ignored.</summary>
        public void Play(string stateName)
        {
            RuntimeAnimatorController.State target = m_Controller is null ? null : m_Controller.Find(stateName);
            if (target != null && target != Current)
            {
                state = target;
                elapsed = 0f;
            }
        }

        /// <summary>Goes to the state at normalizedTime (restarts it if it is the current state); layer is ignored.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                Play(stateName);
                return;
            }
            RuntimeAnimatorController.State target = m_Controller is null ? null : m_Controller.Find(stateName);
            if (target != null)
            {
                state = target;
                elapsed = normalizedTime * target.length;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            RuntimeAnimatorController.State current = Current;
            if (current == null)
            {
                return new AnimatorStateInfo(null, 0f);
            }
            return new AnimatorStateInfo(current.name, current.length > 0f ? elapsed / current.length : 1f);
        }

        private void Update()
        {
            RuntimeAnimatorController.State current = Current;
            if (current == null)
            {
                return;
            }
            elapsed += Time.deltaTime;
            // a state with a next state plays once, then the next one continues (with the time left over)
            for (int hops = 0; hops < 8 && current.next != null && elapsed >= current.length; hops++)
            {
                RuntimeAnimatorController.State next = m_Controller.Find(current.next);
                if (next == null)
                {
                    break;
                }
                elapsed = current.length > 0f ? elapsed - current.length : 0f;
                current = next;
                state = next;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            m_NormalizedTime = normalizedTime;
        }

        /// <summary>Time in the state / the state's length (keeps growing past 1 in a state that holds).</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public bool IsName(string name)
        {
            return m_Name != null && m_Name == name;
        }
    }
}
