// Stand-in for UnityEngine.Random (Unity engine): seeded xorshift128 generator; the same seed gives the same sequence (Runner.Reset sets seed = 0).
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed;
        private static uint s_X, s_Y, s_Z, s_W;

        static Random()
        {
            seed = 0;
        }

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_X = (uint)value;
                s_Y = s_X * 1812433253u + 1u;
                s_Z = s_Y * 1812433253u + 1u;
                s_W = s_Z * 1812433253u + 1u;
            }
        }

        private static uint NextUInt()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        // min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded (if max < min: max excluded, min included, as Unity).
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return (int)(min + NextUInt() % (uint)((long)max - min));
            return (int)(min - NextUInt() % (uint)((long)min - max));
        }
    }
}
