using System;
using UnityEngine;

namespace Talnofen.Math
{
    /// <summary>
    /// A chance from 0 to 1. A value type, so a copy can be changed without touching the original.
    /// </summary>
    [Serializable]
    public struct Probability
    {
        [SerializeField]
        private float _value;

        public float value { get { return _value; } }

        private Probability(float value)
        {
            _value = value;
        }

        /// <summary>
        /// True with this probability.
        /// </summary>
        public bool Test()
        {
            return UnityEngine.Random.value < _value;
        }

        public static Probability Scale(Probability p, float f)
        {
            return new Probability(p._value * f);
        }

        public void Add(Probability other)
        {
            _value += other._value;
        }

        public void Clamp(Probability max)
        {
            if (_value > max._value)
            {
                _value = max._value;
            }
        }
    }
}
