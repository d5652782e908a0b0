using System;
using UnityEngine;

namespace Talnofen.Math
{
    [Serializable]
    public struct RangeI
    {
        [SerializeField]
        private int _min;
        [SerializeField]
        private int _max;

        /// <summary>
        /// A whole number from min to max, both included.
        /// </summary>
        public int random { get { return UnityEngine.Random.Range(_min, _max + 1); } }
    }
}
