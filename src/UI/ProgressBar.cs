/*
 * Level progress bar that tints its fill with the player colour and eases a Slider toward the last
 * progress value set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    [RequireComponent(typeof(Slider))]
    public class ProgressBar : UIItem
    {
        // Properties -----------------------
        public float progress
        {
            set { _targetProgress = value; }
        }

        // Pubilc functions -----------------
        public void Init(int level)
        {
            // The fill takes the player colour from the colour scheme; the level number passed in
            // plays no part here.
            Color color = Graphics.ColorScheme.GetColor(Graphics.ColorType.Player);
            _fillImage.color = color;
        }

        // Unity LifeCycle --------------------
        protected override void Awake()
        {
            base.Awake();

            _slider = GetComponent<Slider>();
        }

        private void Update()
        {
            // Each frame closes a share of the remaining gap, e.g. speed 5 at 0.02 s moves 10
            // percent of it. Unscaled time keeps the bar moving while the game's timescale is
            // zero.
            _progress = Mathf.Lerp(_progress, _targetProgress, _progressLerpSpeed * Time.unscaledDeltaTime);
            _slider.value = _progress;
        }

        // Private fields ------------------
        [SerializeField]
        private float _progressLerpSpeed;

        [SerializeField]
        private Image _fillImage;

        private float _progress;
        private float _targetProgress;
        private Slider _slider;
    }
}
