/*
 * Shows a level number in the player colour on a background that widens to fit it. It also records
 * the label's position at Awake as iniPosition. Init only ever grows the background.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Graphics;

namespace Game.UI {
	[RequireComponent(typeof(RectTransform))]
	public class LevelNumberLabel : UIItem {
		public Vector3 iniPosition { get; private set; }
		public Vector3 position {
			get { return _rectTrans.position; }
		}

		[SerializeField()]
		private Text _label;

		[SerializeField()]
		private Image _background;

		private RectTransform _rectTrans;

		public void Init(int levelNumber) {
			_label.text = levelNumber.ToString();
			_label.color = ColorScheme.GetColor(ColorType.Player);

			var labelWidth = LayoutUtility.GetPreferredWidth(_label.rectTransform);
			var bgRectTrans = _background.rectTransform;
			var bgSize = bgRectTrans.sizeDelta;
			var gap = 25.0f;

			// The background widens when the text plus a 25-unit gap no longer fits. With a
			// 100-wide background, 70-wide text leaves it as is, while 90-wide text makes it 115.
			if (labelWidth > (bgSize.x - gap)) {
				bgSize.x = labelWidth + gap;
				bgRectTrans.sizeDelta = bgSize;
			}
		}

		protected override void Awake() {
			base.Awake();
			_rectTrans = GetComponent<RectTransform>();
			iniPosition = _rectTrans.position;
		}
	}

}
