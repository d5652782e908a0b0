/*
 * Revive prompt that offers to play a video or skip it. Each open resets a countdown shown on a
 * radial bar; if the player picks neither before it runs out, the menu raises the play event by
 * itself. Open and close overrides keep isOpen in step with the base menu animation, and Update
 * ticks the countdown only while the menu is open and no choice has been made.
 */
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Listeners receive the menu that raised the event.
    /// </summary>
    public class ReviveMenuEvent : UnityEngine.Events.UnityEvent<ReviveMenu> 
    {
    }

    public class ReviveMenu : UIMenu
    {
        // Properties ---------------------------
        public ReviveMenuEvent onPlayVideoSelected { get; private set; }
        public ReviveMenuEvent onSkipVideoSelected { get; private set; }

        /// <summary> Checks if the revive menu is open and waiting for a user selection </summary>
        public bool isOpen { get; private set; }

        // UIMenu overrides ---------------------------
        public override void Open()
        {
            base.Open();
            // Reset after the base open, so every opening restarts the countdown from full.
            SetupOpen();
        }

        public override void OpenImmediate()
        {
            base.OpenImmediate();
            SetupOpen();
        }

        public override void Close()
        {
            base.Close();
            // Clearing isOpen stops Update from advancing the countdown.
            isOpen = false;
        }

        public override void CloseImmediate()
        {
            base.CloseImmediate();
            isOpen = false;
        }

        // Public functions ---------------------------
        public void Init()
        {
            _playVideoButton.onClick.AddListener(OnPlayClicked);
            _skipButton.onClick.AddListener(OnSkipClicked);

            Color color = Graphics.ColorScheme.GetColorUI(Graphics.ColorType.Player);
            _playVideoProgress.frontColor = color;

            color = Graphics.ColorScheme.GetColorUI(Graphics.ColorType.Track);
            _reviveLabel.color = color;
        }

        // Unity LifeCycle ------------------------------
        private void Awake()
        {
            // Events are created in Awake, so subscribers must attach after this object wakes.
            onPlayVideoSelected = new ReviveMenuEvent();
            onSkipVideoSelected = new ReviveMenuEvent();
        }

        private void SetupOpen()
        {
            isOpen = true;
            _playCountdown = _playCountdownDuration;
            _userSelected = false;
            _playVideoProgress.progress = 0.0f;
        }

        private void OnPlayClicked(UIButton sender)
        {
            onPlayVideoSelected.Invoke(this);
            // Marks a choice so the countdown cannot also fire the play event.
            _userSelected = true;
        }

        private void OnSkipClicked(UIButton sender)
        {
            onSkipVideoSelected.Invoke(this);
            _userSelected = true;
        }

        // Unity LifeCycle ----------------------------
        private void Update()
        {
            if (isOpen)
            {
                // Update the countdown
                if (!_userSelected && _playCountdown > 0.0f)
                {
                    // Unscaled time lets the countdown run while the game is paused by timescale.
                    _playCountdown -= Time.unscaledDeltaTime;
                    if (_playCountdown < 0.0f)
                    {
                        _playCountdown = 0.0f;
                        // Running out counts as choosing play, and the flag stops it firing twice.
                        _userSelected = true;
                        onPlayVideoSelected.Invoke(this);
                    }

                    // Progress fills as time runs out: a 5 s duration with 2 s left shows 0.6.
                    float progress = 1.0f - _playCountdown / _playCountdownDuration;
                    _playVideoProgress.progress = progress;
                }
            }
        }

        // Private fields ----------------------------
        [SerializeField]
        private UIButton _playVideoButton;

        [SerializeField]
        private UIButton _skipButton;

        [SerializeField]
        private RadialProgressBar _playVideoProgress;

        [SerializeField]
        private float _playCountdownDuration;

        [SerializeField]
        private Label _reviveLabel;

        private float _playCountdown;
        private bool _userSelected;
    }
}
