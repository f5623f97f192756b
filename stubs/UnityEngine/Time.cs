// Stand-in for UnityEngine.Time: advanced by a fixed step each frame of EngineHost (no real clock).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
