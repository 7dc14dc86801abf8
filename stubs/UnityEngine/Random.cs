// Stand-in for UnityEngine.Random (Unity engine): Unity's ranges over a seedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        // 0..1, both ends included.
        public static float value { get { return (float)(s_random.Next(0, 16777217) / 16777216.0); } }

        // min..max, both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min included, max excluded; min when they are equal; (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (max > min)
            {
                return min + (int)(s_random.NextDouble() * ((long)max - min));
            }
            return max + 1 + (int)(s_random.NextDouble() * ((long)min - max));
        }

        [System.Obsolete("Use Random.Range")]
        public static int RandomRange(int min, int max) { return Range(min, max); }
    }
}
