// Stand-in for UnityEngine.Time (Unity engine): the stand-in's frame loop (UnityEngine.StandIn.Runner) moves time by a
// fixed step each frame, so runs repeat exactly. Scaled time advances by step * timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float DefaultFixedDeltaTime = 0.02f;

        internal static double timeD;
        internal static double unscaledTimeD;
        internal static double fixedTimeD;
        internal static float delta;
        internal static float unscaledDelta;
        internal static float fixedDelta = DefaultFixedDeltaTime;
        internal static float scale = 1f;
        internal static int frames;
        internal static int fixedSteps;
        internal static bool inFixedStep;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDelta : delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            set { fixedDelta = value > 0.0001f ? value : 0.0001f; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeD : timeD); }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeD; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeD; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void BeginFrame(float step)
        {
            frames++;
            unscaledDelta = step;
            unscaledTimeD += step;
            delta = step * scale;
            timeD += delta;
        }

        internal static void StandInReset()
        {
            timeD = 0;
            unscaledTimeD = 0;
            fixedTimeD = 0;
            delta = 0f;
            unscaledDelta = 0f;
            fixedDelta = DefaultFixedDeltaTime;
            scale = 1f;
            frames = 0;
            fixedSteps = 0;
            inFixedStep = false;
        }
    }
}
