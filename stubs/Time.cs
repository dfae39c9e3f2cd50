// Stand-in for Unity's UnityEngine.Time: game time advanced by Engine.Frame in fixed steps.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled game time since Engine.Reset.</summary>
        public static float time
        {
            get { return (float)Engine.time; }
        }

        /// <summary>Engine.FrameStep * timeScale (also inside FixedUpdate).</summary>
        public static float deltaTime { get; internal set; }

        public static float unscaledTime
        {
            get { return (float)Engine.unscaledTime; }
        }

        public static float unscaledDeltaTime { get; internal set; }

        /// <summary>The game time one FixedUpdate covers (one FixedUpdate per frame).</summary>
        public static float fixedDeltaTime
        {
            get { return Engine.FrameStep * timeScale; }
        }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
