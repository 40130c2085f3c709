// Stand-in for UnityEngine.Time: the host's clock, stepping a fixed 1/60 s a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return (float)EngineHost.FrameTime; } }
        public static float time { get { return (float)EngineHost.Now; } }
    }
}
