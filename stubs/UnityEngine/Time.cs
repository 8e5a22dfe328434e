// Stand-in for Unity's Time: the clock Engine.Step advances (realtimeSinceStartup is the unscaled frame clock).
namespace UnityEngine
{
    public static class Time
    {
        static float levelStart;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelStart;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // deltaTime is not capped here; Unity limits it by Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() => levelStart = time;
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = levelStart = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }
}
