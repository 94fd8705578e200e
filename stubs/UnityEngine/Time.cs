// Stand-in for UnityEngine (Unity engine): Time — the clock the engine driver (Stubs.Engine)
// advances: every frame is one fixed step of 0.02 s.
namespace UnityEngine
{
    public class Time
    {
        internal const float FrameLength = 0.02f;

        internal static int s_FrameCount;

        /// <summary>Seconds since the start: the frames run so far, 0.02 s each.</summary>
        public static float time => (float)(s_FrameCount * (double)FrameLength);
        public static float deltaTime => FrameLength;
        public static float fixedDeltaTime => FrameLength;
        public static float unscaledTime => time;
        public static float unscaledDeltaTime => FrameLength;
        public static int frameCount => s_FrameCount;
    }
}
