// Stand-in for UnityEngine.Random (Unity's maths, computed as Unity documents it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Generator = new System.Random(Environment.TickCount);

        public static void InitState(int seed)
        {
            // System.Random produces the numbers here, so a given seed yields a different sequence
            // from Unity's own generator.
            s_Generator = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive)
                return (int)(minInclusive + s_Generator.NextInt64(0L, (long)maxExclusive - minInclusive));
            if (maxExclusive < minInclusive)
                return (int)(minInclusive - s_Generator.NextInt64(0L, (long)minInclusive - maxExclusive));
            return minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static float value
        {
            // 24-bit resolution, both ends inclusive.
            get { return s_Generator.Next(0, 16777217) / 16777216f; }
        }

    }
}
