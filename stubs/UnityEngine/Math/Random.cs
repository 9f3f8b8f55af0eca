// Stand-in for Unity: random numbers (Unity's ranges) over a System.Random. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random(0);

        public static void InitState(int seed)
        {
            _rng = new System.Random(seed);
        }

        public static float value => _rng.Next(0, 0x1000001) / (float)0x1000000;

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _rng.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
