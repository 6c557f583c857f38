// Stand-in for Unity's engine: the frame's time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;

        public static float timeSinceLevelLoad => (float)Engine.levelTime;

        public static float timeScale { get; set; } = 1f;
    }
}
