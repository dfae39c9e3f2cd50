// Stand-in for Unity's UnityEngine.Input (touches and key presses fed by the host through Engine.Tap/PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly List<Touch> queuedTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void QueueTouch(TouchPhase phase)
        {
            queuedTouches.Add(new Touch { phase = phase });
        }

        internal static void QueueKey(KeyCode key)
        {
            queuedKeys.Add(key);
        }

        /// <summary>What the host queued becomes this frame's input.</summary>
        internal static void BeginFrame()
        {
            touches.Clear();
            touches.AddRange(queuedTouches);
            queuedTouches.Clear();
            keysDown.Clear();
            keysDown.UnionWith(queuedKeys);
            queuedKeys.Clear();
        }

        internal static void EndFrame()
        {
            touches.Clear();
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            queuedTouches.Clear();
            queuedKeys.Clear();
        }
    }

    /// <summary>
    /// Only the phase is kept here; Unity's Touch also carries position, fingerId and other data
    /// that this stub lacks.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// Only two keys exist here, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
