/*
 * UI text with an optional shadow kept in step, since setting the text, colour or visibility
 * applies to both. The shadow colour is the text colour moved 70% toward black at 0.6 alpha, so
 * white gives roughly (0.3, 0.3, 0.3, 0.6).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI {
	public class Label : UIItem {
		[SerializeField()]
		private Text _text;

		[SerializeField()]
		private Text _shadow;

		public Color color {
			get { return _text.color; }
			set {
				_text.color = value;
				if (_shadow != null) {
					var clr = Color.Lerp(value, Color.black, 0.7f);
					clr.a = 0.6f;
					_shadow.color = clr;
				}
			}
		}

		public string text {
			get { return _text.text; }
			set {
				_text.text = value;
				if (_shadow != null) {
					_shadow.text = value;
				}
			}
		}

		public bool visible {
			set {
				_text.enabled = value;
				if (_shadow != null) {
					_shadow.enabled = value;
				}
			}
		}

		protected Text mainText {
			get { return _text; }
		}

		protected Text textShadow {
			get { return _shadow; }
		}
	}

}
