// Stand-in for the game engine's Random (UnityEngine): a seeded xorshift generator whose state can be
// saved and restored.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] private uint s0, s1, s2, s3;

            public State(int seed)
            {
                // Spreads the seed over four words with a linear congruential sequence.
                s0 = (uint)seed;
                s1 = s0 * 1812433253u + 1u;
                s2 = s1 * 1812433253u + 1u;
                s3 = s2 * 1812433253u + 1u;
            }

            internal uint Next()
            {
                uint t = s0 ^ (s0 << 11);
                s0 = s1;
                s1 = s2;
                s2 = s3;
                s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
                return s3;
            }
        }

        private static State _state = new State(0);

        public static State state
        {
            get => _state;
            set => _state = value;
        }

        public static void InitState(int seed) => _state = new State(seed);

        /// <summary>From 0 to 1, both included.</summary>
        public static float value => (_state.Next() & 0xFFFFFF) / (float)0xFFFFFF;

        /// <summary>From min to max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>From min to max - 1; min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return min + (int)(_state.Next() % (uint)(max - min));
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = Range(0f, Mathf.PI * 2f);
                float r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
    }
}
