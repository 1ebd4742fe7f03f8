// Stand-in for the Unity engine: UnityEngine.Random, backed by one shared System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly object gate = new object();
        private static System.Random rng = new System.Random();

        // Uniform in [0, 1], both ends included.
        public static float value
        {
            get { lock (gate) return rng.Next(0, 0x1000001) / 16777216f; }
        }

        // A point inside the sphere of radius 1, uniformly spread.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        // Max is exclusive; if min > max the range is (max, min]; if equal, min is returned.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            lock (gate)
            {
                if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
                return (int)(minInclusive - rng.NextInt64(0, (long)minInclusive - maxExclusive));
            }
        }
    }
}
