// Stand-in for UnityEngine.Random: one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        // The int form never returns max (unless min == max).
        public static int Range(int min, int max) { return min >= max ? min : generator.Next(min, max); }

        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

    }
}
