/*
 * Fades an Image between a configured colour and the same colour at zero alpha, starting fully
 * visible. FadeIn and FadeOut only set the target and restart progress, and Update then moves the
 * colour over about _fadeDuration seconds. The Immediate variants apply the target at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI {

	[RequireComponent(typeof(Image))]
	public class FadeRect : MonoBehaviour {
		[SerializeField()]
		private Color _visibleColor;

		[SerializeField()]
		private float _fadeDuration;

		private Image _img;

		private Color _targetColor;

		private float _fadeProgress;

		public void FadeIn() {
			_targetColor = _visibleColor;
			_fadeProgress = 0.0f;
		}

		public void FadeInImmediate() {
			_targetColor = _visibleColor;
			_fadeProgress = 1.0f;
			_img.color = _targetColor;
		}

		public void FadeOut() {
			_targetColor = _visibleColor;
			_targetColor.a = 0.0f;
			_fadeProgress = 0.0f;
		}

		public void FadeOutImmediate() {
			_targetColor = _visibleColor;
			_targetColor.a = 0.0f;
			_fadeProgress = 1.0f;
			_img.color = _targetColor;
		}

		private void Awake() {
			_img = GetComponent<Image>();
			_fadeProgress = 1.0f;
			_img.color = _visibleColor;
		}

		private void Update() {
			if (_fadeProgress < 1.0f) {
				// Scaled time drives the fade, so fades slow during bullet time and halt at a time
				// scale of 0.
				_fadeProgress += Time.deltaTime / _fadeDuration;
				if (_fadeProgress > 1.0f) {
					_fadeProgress = 1.0f;
				}
				// Lerping from the current colour with a rising factor eases the fade out and
				// lands exactly on the target when progress reaches 1.
				_img.color = Color.Lerp(_img.color, _targetColor, _fadeProgress);
			}
		}
	}

}
