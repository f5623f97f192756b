// Stand-in for UnityEngine.Random: seedable, System.Random underneath.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        public static float value
        {
            // Never 1 here, since NextDouble stays below 1; Unity's value can return 1.
            get { return (float)s_random.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }
    }
}
