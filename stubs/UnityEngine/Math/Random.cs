// Stand-in for UnityEngine.Random (engine stand-in: only what the game calls).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        // 0..1 inclusive at both ends, like Unity.
        public static float value => s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)s_Rng.NextInt64(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive) return (int)(minInclusive - s_Rng.NextInt64(0, (long)minInclusive - maxExclusive));
            return minInclusive;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do p = new Vector3(Range(-1F, 1F), Range(-1F, 1F), Range(-1F, 1F));
                while (p.sqrMagnitude > 1F);
                return p;
            }
        }
    }
}
