/*
 * Lose screen that shows completion percent and the level number in the player colour, with a
 * continue prompt and a home button. The button's click event is exposed for the caller to listen
 * to. Init sets the prompt and starts closed.
 */
using UnityEngine;
using Game.Graphics;

namespace Game.UI {

	public class GameLoseUI : UIMenu {
		[SerializeField()]
		private Label _progressLabel;

		[SerializeField()]
		private Label _levelLabel;

		[SerializeField()]
		private MovingWord _continueText;

		[SerializeField()]
		private UIButton _homeButton;

		public UIButtonEvent onHomeButtonClick {
			get { return _homeButton.onClick; }
		}

		public void Init() {
			_continueText.Init("TOUCH TO CONTINUE");
			CloseImmediate();
		}

		public void Open(float progress, int levelNumber) {
			base.Open();
			_progressLabel.text = GetProgressPercent(progress).ToString() + "% COMPLETE";

			var color = ColorScheme.GetColorUI(ColorType.Player);
			var levelText = "LEVEL " + levelNumber.ToString();
			_levelLabel.color = color;
			_levelLabel.text = levelText;
		}

		/// <summary>
		/// Values within epsilon of 1 show 100. All others are truncated, so 0.999 shows 99 and 0.5
		/// shows 50.
		/// </summary>
		private int GetProgressPercent(float progress) {
			if (Mathf.Abs(progress - 1.0f) < Mathf.Epsilon) {
				return 100;
			}
			return (int)(progress * 100.0f);
		}
	}

}
