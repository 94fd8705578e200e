// Stand-in for UnityEngine (Unity engine): Random — numbers from .NET's System.Random, seeded with a
// fixed value (InitState reseeds; the engine driver's Reset restores the fixed seed) so runs repeat exactly.
using System;

namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 0;

        private static System.Random source = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>A float in [0, 1).</summary>
        public static float value => (float)source.NextDouble();

        /// <summary>A float between min and max.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>An int in [min, max); taken the other way round when max is below min, and min
        /// when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return source.Next(minInclusive, maxExclusive);
            return minInclusive - source.Next(minInclusive - maxExclusive);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * (float)Math.PI;
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
            }
        }
    }
}
