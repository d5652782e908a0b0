/*
 * Pulses a Label's alpha between 0 and 1 while blinking is on. It uses unscaled time, so it keeps
 * pulsing during bullet time. Turning blinking off restores baseColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI {
	[RequireComponent(typeof(Label))]
	public class LabelBlink : MonoBehaviour {
		public Color baseColor = Color.white;
		public float frequency;
		public bool enableBlinkOnAwake;

		public bool blinkEnabled {
			get { return _blinkEnabled; }
			set {
				_blinkEnabled = value;
				if (!_blinkEnabled) {
					_label.color = baseColor;
				}
			}
		}

		private Label _label;
		private float _counter;
		private bool _blinkEnabled;

		private void Awake() {
			_label = GetComponent<Label>();
			if (enableBlinkOnAwake == true) {
				_blinkEnabled = true;
			}
		}

		private void Update() {
			if (blinkEnabled == true) {
				// |cos| repeats every π and the counter gains frequency·π per second, so frequency
				// is pulses per second. A value of 2 gives two fades out and back each second.
				_counter += Time.unscaledDeltaTime * frequency * Mathf.PI;
				var intensity = Mathf.Abs(Mathf.Cos(_counter));

				var color = baseColor;
				color.a = intensity;
				_label.color = color;
			}
		}

	}

}
