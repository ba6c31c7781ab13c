// Stand-in for the Unity engine: Random, pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        // Min inclusive, max exclusive (for ints), as the engine does.
        public static int Range(int min, int max) { return min >= max ? min : _random.Next(min, max); }

        // Min and max inclusive.
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }

        public static float value { get { return (float)_random.NextDouble(); } }
    }
}
