// Stand-in for Unity's UnityEngine.MonoBehaviour and its coroutines (Coroutine, WaitForSeconds, YieldInstruction).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity coroutines. StartCoroutine hands a routine of a live object to Coroutines,
    /// which steps it at once and then each frame from Tick. A WaitForSeconds yield waits for a
    /// scaled-time mark, and a yielded Coroutine or IEnumerator holds its waiter until Finish
    /// resumes it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; later steps run after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (m_GameObject is null || !Engine.IsLive(m_GameObject))
            {
                string objectName = m_GameObject is null ? GetType().Name : m_GameObject.m_Name;
                Debug.LogError("Coroutine couldn't be started because the game object '" + objectName + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.StopWhere(c => ReferenceEquals(c.owner, this) && ReferenceEquals(c.routine, routine));
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Waits in scaled game time (never ends while Time.timeScale is 0).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int yieldFrame;        // frame of the last yield: it resumes in a later frame
        internal double resumeAt;       // for WaitForSeconds (scaled time)
        internal Coroutine waitingFor;  // for a yielded Coroutine / IEnumerator

        internal Coroutine()
        {
        }
    }

    /// <summary>The running coroutines, in start order.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Resumes every coroutine whose wait is over (once per frame, after Update).</summary>
        internal static void Tick()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.waitingFor == null && Time.frameCount > c.yieldFrame && Engine.time >= c.resumeAt - 1e-6)
                {
                    Step(c);
                }
            }
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (System.Exception e)
                {
                    Engine.LogException(e, c.owner, "coroutine");
                    more = false;
                }
                if (c.done)
                {
                    return;   // stopped while it ran
                }
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object yielded = c.routine.Current;
                c.yieldFrame = Time.frameCount;
                c.resumeAt = 0;
                c.waitingFor = null;
                if (yielded is WaitForSeconds wait)
                {
                    c.resumeAt = Engine.time + wait.seconds;
                }
                else if (yielded is Coroutine other)
                {
                    c.waitingFor = other;
                }
                else if (yielded is IEnumerator nested)
                {
                    c.waitingFor = Start(c.owner, nested);
                }
                if (c.waitingFor != null && c.waitingFor.done)
                {
                    c.waitingFor = null;
                    continue;   // what it waits for has already ended
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine waiter in running.ToArray())
            {
                if (ReferenceEquals(waiter.waitingFor, c) && !waiter.done)
                {
                    waiter.waitingFor = null;
                    Step(waiter);
                }
            }
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        internal static void StopWhere(System.Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (match(c))
                {
                    Stop(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            StopWhere(c => ReferenceEquals(c.owner, owner));
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }
}
