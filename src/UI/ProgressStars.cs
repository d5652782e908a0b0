/*
 * Shows the star rating and stroke count for a level result. Show hides and recolours every star,
 * asks the goals how many strokes earn which reward, pops in that many stars one after another,
 * and writes the stroke text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ProgressStars : UIItem
    {
        #region Public Methods
        public void Show(int numStrokes, RewardGoals goals)
        {
            Color color = Graphics.ColorScheme.GetColorUI(Graphics.ColorType.Player);

            // First hide all stars
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].Hide();
                _stars[i].color = color;
            }

            // The goals object decides the reward; this method only maps it to a star count.
            RewardType reward = goals.GetRewardForNumStrokes(numStrokes);

            switch (reward)
            {
                case RewardType.None:
                    {
                        _numStars = 0;
                        break;
                    }
                case RewardType.OneStar:
                    {
                        _numStars = 1;
                        break;
                    }
                case RewardType.TwoStars:
                    {
                        _numStars = 2;
                        break;
                    }
                case RewardType.ThreeStars:
                    {
                        _numStars = 3;
                        break;
                    }
            }

            if (_numStars > 0)
            {
                float delay = 0.0f;
                // Stars appear staggered by 0.1 s, so three stars start at 0, 0.1 and 0.2 s.
                for (int i = 0; i < _numStars; i++)
                {
                    _stars[i].Show(delay);
                    delay += 0.1f;
                }
            }

            // Zero or fewer strokes hides the label; exactly 1 reads HOLE IN ONE, and e.g. 4 reads
            // 4 STROKES.
            if (numStrokes > 0)
            {                
                _numStrokesLabel.enabled = true;
                if (numStrokes == 1)
                {
                    _numStrokesLabel.text = "HOLE IN ONE";
                }
                else
                {
                    _numStrokesLabel.text = numStrokes.ToString() + " STROKES";
                }                
            }
            else
            {
                _numStrokesLabel.enabled = false;
            }
        }
        #endregion

        #region Private fields
        [SerializeField]
        private RewardStar[] _stars = null;

        [SerializeField]
        private Text _numStrokesLabel = null;

        private int _numStars = 0;        
        
        #endregion
    }
}
