/*
 * Star icon that hides by scaling to zero and pops back to its original scale after an optional
 * delay. Hide and Show only set state; Update does the delayed, unscaled-time scaling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{    
    public class RewardStar : MonoBehaviour
    {
        // Properties -------------------
        public Color color
        {
            set
            {
                _starImage.color = value;
            }
        }

        // Public functions -------------------
        public void Hide()
        {
            // Progress 1 marks the star idle, so it stays at zero scale until Show is called.
            _trans.localScale = Vector3.zero;
            _showProgress = 1.0f;
        }

        public void Show(float delay)
        {
            _showDelay = delay;
            // Progress below 1 makes Update start the delay and then the grow animation.
            _showProgress = 0.0f;
        }

        // Unity LifeCycle -------------------
        private void Awake()
        {
            _trans = transform;
            // The scale at wake is taken as the full-size target for later Show calls.
            _iniScale = _trans.localScale;
            _showProgress = 1.0f;
        }

        private void Update()
        {
            if (_showProgress < 1.0f)
            {
                if (_showDelay > 0.0f)
                {
                    // On the frame the delay expires Update returns early, so growth starts on the
                    // next frame.
                    _showDelay -= Time.unscaledDeltaTime;
                    return;
                }

                // Growth takes about half a second; lerping from the current scale with a rising
                // factor eases out and reaches the full scale exactly at 1.
                _showProgress += Time.unscaledDeltaTime * 2.0f;
                if (_showProgress > 1.0f)
                {
                    _showProgress = 1.0f;
                }
                _trans.localScale = Vector3.Lerp(_trans.localScale, _iniScale, _showProgress);
            }
        }

        // Private fields -----------------
        [SerializeField]
        private UnityEngine.UI.Image _starImage = null;
                
        private Transform _trans = null;
        private Vector3 _iniScale;
        private float _showDelay;
        private float _showProgress;
    }
}
