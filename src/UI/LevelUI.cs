/*
 * Drives the in-level HUD: a progress bar, labels for the current and next level, on-screen touch
 * markers and a home button. Init runs Reset and also hooks the touch markers to the force
 * manager, while Reset alone can be called again to relabel the HUD for another level.
 */
using Game.Agents.Forces;
using UnityEngine;

namespace Game.UI
{
    public class LevelUI : UIMenu
    {
        // Properties -----------------------
        public UIButtonEvent onHomeButtonClick
        {
            get { return _homeButton.onClick; }
        }

        /// <summary> Property to take care of updating the UI 'progress bar' </summary>
        public float levelProgress
        {
            // Write-only; this sets only the bar's target, and ProgressBar eases its slider toward
            // it over the following frames.
            set { _levelProgressBar.progress = value; }
        }

        // Public functions -----------------------
        public void Init(int levelNumber, ForceManager forceManager)
        {
            Reset(levelNumber);
            // Subscribes to force events, so calling Init again adds another listener; use Reset
            // to change levels.
            _touchMarkerManager.Init(forceManager);
        }

        public void Reset(int levelNumber)
        {
            _levelProgressBar.Init(levelNumber);
            _startLevelLabel.Init(levelNumber);
            // The right-hand label always shows the level after the current one, e.g. level 4
            // shows 4 and 5.
            _nextLevelLabel.Init(levelNumber + 1);
        }

        // Private fields -------------------
        [SerializeField]
        private ProgressBar _levelProgressBar;

        [SerializeField]
        private LevelNumberLabel _startLevelLabel;

        [SerializeField]
        private LevelNumberLabel _nextLevelLabel;

        [SerializeField]
        private TouchMarkerManager _touchMarkerManager;

        [SerializeField]
        private UIButton _homeButton;
    }
}
