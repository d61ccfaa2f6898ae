// Part of the Unity engine stand-in: Time, advanced by the frame loop (EngineHost.Step).
namespace UnityEngine
{
    public static class Time
    {
        internal static bool sInFixedUpdate;
        static float sDeltaTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        // Inside FixedUpdate this is the fixed step, as in Unity.
        public static float deltaTime
        {
            get { return sInFixedUpdate ? fixedDeltaTime : sDeltaTime; }
        }

        // The stand-in's clock is the frames' time, so a test that steps frames moves it too.
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            sDeltaTime = dt * timeScale;
            time += sDeltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = sDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            sInFixedUpdate = false;
        }
    }
}
