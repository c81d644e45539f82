// Stand-in for Unity 4's UnityEngine.Time: simulated frames of 0.02 s real time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time
        {
            get { return (float)Engine.time; }
        }
        public static float realtimeSinceStartup
        {
            get { return (float)Engine.realtime; }
        }
        public static int frameCount
        {
            get { return Engine.frameCount; }
        }
    }
}
