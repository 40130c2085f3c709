// Stand-in for UnityEngine.Mathf: float maths.
namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Abs(float f) { return System.Math.Abs(f); }

        public static float Min(params float[] values)
        {
            if (values.Length == 0) return 0f;
            float least = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] < least) least = values[i];
            return least;
        }

        public static int Min(int a, int b) { return a < b ? a : b; }

        public static float Sin(float f) { return (float)System.Math.Sin(f); }
        public static float Cos(float f) { return (float)System.Math.Cos(f); }
        public static float Floor(float f) { return (float)System.Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)System.Math.Round(f, System.MidpointRounding.ToEven); }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
    }
}
