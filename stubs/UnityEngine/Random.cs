// Stand-in for Unity's engine: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// The maximum is excluded; a range with nothing in it gives the minimum.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        /// <summary>
        /// Both ends can come out.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            double fraction = generator.Next() / (double)(int.MaxValue - 1);
            return minInclusive + (maxInclusive - minInclusive) * (float)fraction;
        }
    }
}
