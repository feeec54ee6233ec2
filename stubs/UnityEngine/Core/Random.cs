// Stand-in for UnityEngine's Random: seeded, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        static System.Random s_Rng = new System.Random(DefaultSeed);

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

        /// <summary>min inclusive, max exclusive (min when they are equal).</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return s_Rng.Next(min, max);
            return s_Rng.Next(max + 1, min + 1);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        internal static void Reseed() { s_Rng = new System.Random(DefaultSeed); }
    }
}
