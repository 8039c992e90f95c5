// Stand-in for UnityEngine's Random (Unity engine is not on this machine).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        // Reseeds the generator so that a run of rolls can be repeated.
        public static void InitState(int seed)
        {
            _rng = new System.Random(seed);
        }

        // Max is excluded; Range(a, a) returns a.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return _rng.Next(min, max);
        }

        // Max is included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(_rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
