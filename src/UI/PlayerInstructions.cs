/*
 * Moves a hand graphic left and right along x in a sine wave to show the player a swipe gesture.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.UI
{
    

    public class PlayerInstructions : UIItem
    {
        // Unity LifeCycle ------------------
        private void Update()
        {
            // The 2 pi factor makes _handFrequency cycles per second; the hand swings between
            // minus and plus half of _moveWidth around x 0.
            _counter += Time.deltaTime * _handFrequency * Mathf.PI * 2.0f;
            float offset = Mathf.Sin(_counter) * _moveWidth * 0.5f;

            Vector3 handPos = _hand.localPosition;
            handPos.x = offset;
            _hand.localPosition = handPos;
        }

        // Private fields -----------------
        [SerializeField]
        private Transform _hand = null;

        [SerializeField]
        private float _moveWidth = 0.0f;

        [SerializeField]
        private float _handFrequency = 0.0f;

        private float _counter = 0.0f;
    }
}
