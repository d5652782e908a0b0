/*
 * Win screen that shows the level number, FINISHED in the player colour, a continue prompt and the
 * stars earned for the stroke count against the reward goals. The words are set up again on every
 * Open, and Init only starts the screen closed.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Graphics;

namespace Game.UI {

	public class GameWinUI : UIMenu {
		[SerializeField()]
		private Label _levelLabel;

		[SerializeField()]
		private MovingWord _completeText;

		[SerializeField()]
		private MovingWord _continueText;

		[SerializeField()]
		private ProgressStars _progressStars;

		[SerializeField()]
		private UIButton _homeButton;

		public UIButtonEvent onHomeButtonClick {
			get { return _homeButton.onClick; }
		}

		public void Init() {
			CloseImmediate();
		}

		public void Open(int levelNumber, int numStrokes, RewardGoals goals) {
			base.Open();

			var color = ColorScheme.GetColorUI(ColorType.Player);
			var levelText = "LEVEL " + levelNumber.ToString();

			_levelLabel.text = levelText;

			_completeText.Init("FINISHED");
			_completeText.color = color;

			_continueText.Init("TOUCH TO CONTINUE");

			_progressStars.Show(numStrokes, goals);
		}
	}

}
