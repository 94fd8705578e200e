// Stand-in for UnityEngine (Unity engine): Time — the clock the engine driver (Stubs.Engine)
// advances: every frame is 0.02 s of unscaled time, scaled by timeScale.
namespace UnityEngine
{
    public class Time
    {
        internal const float FrameLength = 0.02f;

        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime = FrameLength;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = FrameLength;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float unscaledDeltaTime => FrameLength;
        public static float fixedTime => (float)s_FixedTime;
        public static float fixedUnscaledDeltaTime => s_FixedDeltaTime;
        public static float smoothDeltaTime => s_DeltaTime;
        public static float timeSinceLevelLoad => (float)s_Time;
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        public static double realtimeSinceStartupAsDouble => s_UnscaledTime;
        public static int frameCount => s_FrameCount;

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value;
        }

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        internal static void ResetClock()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FixedTime = 0;
            s_DeltaTime = FrameLength;
            s_TimeScale = 1f;
            s_FixedDeltaTime = FrameLength;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
