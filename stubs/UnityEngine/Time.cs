// Stand-in for the game engine's Time (UnityEngine), set by the player loop (Engine).
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's scaled time; inside FixedUpdate, the fixed step.</summary>
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }
}
