// Stand-in for the Unity engine (UnityEngine): Random — one shared generator, seedable for tests.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value { get { return (float)rng.NextDouble(); } }

        /// <summary>Min included, max excluded (returns min when max is not above it).</summary>
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
