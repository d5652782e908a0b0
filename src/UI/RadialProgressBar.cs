/*
 * Circular progress indicator made of a bar image and a back image, both set up as clockwise
 * 360-degree fills; progress maps straight onto the bar's fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class RadialProgressBar : UIItem
    {
        // Properties -------------------------------
        public Color frontColor
        {
            set { _barImage.color = value; }
        }

        /// <summary> 0 - 1 float </summary>
        public float progress
        {
            get { return _barImage.fillAmount; }
            // Values outside 0 to 1 are clamped, so 1.5 shows a full circle and -0.2 an empty one.
            set { _barImage.fillAmount = Mathf.Clamp01(value); }
        }

        // Unity LifeCycle -----------------------------
        protected override void Awake()
        {
            base.Awake();

            // Both images are forced to radial clockwise fill on wake, whatever the inspector set.
            SetupImage(_barImage);
            SetupImage(_backImage);
        }

        // Private functions ---------------------------
        private void SetupImage(Image img)
        {
            img.fillMethod = Image.FillMethod.Radial360;
            img.fillClockwise = true;
        }

        // Private fields ------------------------------
        [SerializeField]
        private Image _barImage;

        [SerializeField]
        private Image _backImage;
    }
}
