// Stand-in for UnityEngine's Time: a fixed frame step (Headless.FrameTime) scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static double s_Time;
        static double s_UnscaledTime;
        static float s_DeltaTime;
        static float s_TimeScale = 1f;
        static int s_FrameCount;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static double timeAsDouble { get { return s_Time; } }
        internal static double unscaledTimeAsDouble { get { return s_UnscaledTime; } }

        /// <summary>Starts a new frame: advances the clocks by one fixed step.</summary>
        internal static void Advance(float step)
        {
            // Unity caps deltaTime at Time.maximumDeltaTime; here the step is only scaled, never
            // capped.
            s_DeltaTime = step * s_TimeScale;
            s_UnscaledTime += step;
            s_Time += s_DeltaTime;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0; s_UnscaledTime = 0;
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
        }
    }
}
