// Stand-in for Unity's Time: simulated time that advances 1/30 s each frame the host runs.
namespace UnityEngine
{
    public static class Time
    {
        internal const double FrameSeconds = 1.0 / 30.0;
        internal static int s_Frame;

        internal static double s_Time => s_Frame * FrameSeconds;

        public static float time => (float)s_Time;

        public static float deltaTime => (float)FrameSeconds;

        public static int frameCount => s_Frame;
    }
}
