/*
 * A min/max pair set only through serialization, giving its width and a random float between the
 * bounds.
 */
using System;
using UnityEngine;

namespace Talnofen.Math
{
    [Serializable]
    public struct RangeF
    {
        [SerializeField]
        private float _min;
        [SerializeField]
        private float _max;

        public float min { get { return _min; } }
        public float max { get { return _max; } }
        public float diff { get { return _max - _min; } }
        public float random { get { return UnityEngine.Random.Range(_min, _max); } }
    }
}
