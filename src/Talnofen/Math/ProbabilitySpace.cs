/*
 * Holds items and weights in two parallel lists that Add and Clear keep the same length.
 * randomItem scales a uniform random number by the total weight, so the weights need not add up to
 * 1, and normalizing leaves the odds of a draw unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talnofen.Math
{
    /// <summary>
    /// Items with weights, from which randomItem draws one in proportion to its weight.
    /// </summary>
    public class ProbabilitySpace<T> : MonoBehaviour
    {
        private List<T> _items = new List<T>();
        private List<float> _weights = new List<float>();

        public T randomItem
        {
            get
            {
                float total = 0.0f;
                for (int i = 0; i < _weights.Count; i++)
                {
                    total += _weights[i];
                }

                // Subtracts the weights in order until r drops below zero: with weights 1 and 3
                // and r = 2.5, r becomes 1.5 and then -1.5, so the second item is returned.
                float r = UnityEngine.Random.value * total;
                for (int i = 0; i < _items.Count; i++)
                {
                    r -= _weights[i];
                    if (r < 0.0f)
                    {
                        return _items[i];
                    }
                }
                // Reached when r never drops below zero, as when every weight is zero; with no
                // items the index is -1 and the list throws.
                return _items[_items.Count - 1];
            }
        }

        public void Add(T item, Probability probability)
        {
            _items.Add(item);
            _weights.Add(probability.value);
        }

        /// <summary>
        /// Scales the weights so that they add up to 1.
        /// </summary>
        public void NormalizeProbabilitySpace()
        {
            float total = 0.0f;
            for (int i = 0; i < _weights.Count; i++)
            {
                total += _weights[i];
            }
            if (total <= 0.0f)
            {
                return;
            }
            for (int i = 0; i < _weights.Count; i++)
            {
                _weights[i] /= total;
            }
        }

        public void Clear()
        {
            _items.Clear();
            _weights.Clear();
        }
    }
}
