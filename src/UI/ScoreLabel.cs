/*
 * Score text that counts up toward a target score over several frames instead of jumping, with an
 * immediate-set option.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    
    public class ScoreLabel : Label
    {
        // Properties -----------------------
        public int score
        {
            set
            {
                // Only the target changes here; Update counts the shown value up to it.
                _targetScore = value;
            }
        }

        // Public functions -----------------------
        public void SetScoreImmediate(int score)
        {
            // Sets the shown value without touching the target, and counting only runs upward, so
            // a lower target leaves this text in place.
            _currScore = score;
            ApplyScoreText(score);
        }

        // Unity LifeCycle ------------------
        private void Update()
        {
            if (_targetScore > (int)_currScore)
            {
                float currScoreChange = _scoreAdd * Time.unscaledDeltaTime;
                // At least one point per frame, so a small _scoreAdd still makes progress.
                if (currScoreChange < 1.0f)
                {
                    currScoreChange = 1.0f;
                }
                _currScore += currScoreChange;
                // Overshoot is clamped for display: 98.5 plus 3 gives 101.5, shown as the target
                // 100, after which counting stops.
                if ((int)_currScore > _targetScore)
                {
                    ApplyScoreText(_targetScore);
                }
                else
                {
                    ApplyScoreText((int)_currScore);
                }
            }
        }

        // Private functions -----------------------
        private void ApplyScoreText(int score)
        {
            string text = score.ToString();
            mainText.text = text;
            if (textShadow != null)
            {
                textShadow.text = text;
            }
        }

        // Private fields -----------------
        [SerializeField]
        private float _scoreAdd = 0.0f;

        private int _targetScore = 0;
        private float _currScore = 0.0f;
    }
}
