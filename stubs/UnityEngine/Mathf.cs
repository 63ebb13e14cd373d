// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity engine, not shipped): float math and a seeded random source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    /// <summary>Seeded with a fixed value, so runs repeat.</summary>
    public static class Random
    {
        static readonly System.Random source = new System.Random(12345);

        /// <summary>
        /// Never reaches 1 here, as NextDouble excludes it, while Unity's value can be exactly 1.
        /// </summary>
        public static float value => (float)source.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }
}
