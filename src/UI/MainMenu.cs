/*
 * Main menu screen that shows the current level, previous and next level buttons, the animated
 * title and the star rating earned. Init wires the button listeners once and then calls Reset,
 * which refreshes the labels, button states and stars and can be called again on its own. Button
 * clicks are turned into a single MainMenuEvent that carries the menu as sender and says which
 * direction was chosen.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.UI
{
    /// <summary>
    /// One event type for both level buttons; listeners switch on Data.eventType to tell them
    /// apart.
    /// </summary>
    public class MainMenuEvent : UnityEvent<MainMenuEvent.Data>
    {
        public enum Type { PrevLevelSelected, NextLevelSelected }
        public struct Data
        {
            public MainMenu sender { get; private set; }
            public Type eventType { get; private set; }
            public Data(MainMenu sender, Type eventType)
            {
                this.sender = sender;
                this.eventType = eventType;
            }
        }
    }

    public class MainMenu : UIMenu
    {
        // Properties -----------------------
        public MainMenuEvent onEvent { get; private set; }        
        
        // Public functions -----------------------
        public void Init(int level, bool canSelectNextLevel, int numStrokes, RewardGoals goals)
        {
            _title.Init();

            _startMovingLabel.Init("TOUCH TO PLAY");

            // Listeners are added here and not in Reset, so Reset can run repeatedly without
            // stacking extra handlers.
            _prevLevelButton.onClick.AddListener(OnPrevLevelClick);
            _nextLevelButton.onClick.AddListener(OnNextLevelClick);

            Reset(level, canSelectNextLevel, numStrokes, goals);
        }
        
        public void Reset(int level, bool canSelectNextLevel, int numStrokes, RewardGoals goals)
        {
            _levelNameLabel.text = "LEVEL\n" + level.ToString();
            _levelNameLabel.color = Graphics.ColorScheme.GetColorUI(Graphics.ColorType.Player);

            // Level numbers start at 1, so the previous button is disabled on level 1; the next
            // button depends entirely on the caller's flag.
            bool canSelectPrev = level > 1;
            SetupButton(_prevLevelButton, canSelectPrev);
            SetupButton(_nextLevelButton, canSelectNextLevel);

            _title.ResetColor();

            _stars.Show(numStrokes, goals);
        }

        // Unity LifeCycle ------------------    
        private void Awake()
        {
            // The event is created in Awake, so anything subscribing to onEvent must do so after
            // this object has woken.
            onEvent = new MainMenuEvent();
        }

        // Private functions ------------------        
        private void SetupButton(UIButton button, bool interactive)
        {
            button.interactable = interactive;
            // Disabled buttons are tinted mid-grey (0.6 per channel, fully opaque) as well as made
            // non-interactable.
            button.color = interactive ? Color.white : new Color(0.6f, 0.6f, 0.6f, 1.0f);
        }

        private void OnPrevLevelClick(UIButton sender)
        {
            InvokeEvent(MainMenuEvent.Type.PrevLevelSelected);
        }

        private void OnNextLevelClick(UIButton sender)
        {
            InvokeEvent(MainMenuEvent.Type.NextLevelSelected);
        }

        private void InvokeEvent(MainMenuEvent.Type eventType)
        {
            MainMenuEvent.Data data = new MainMenuEvent.Data(this, eventType);
            onEvent.Invoke(data);
        }

        // Private fields ------------------        
        [SerializeField]
        private Title _title;

        [SerializeField]
        private Label _levelNameLabel;
        
        [SerializeField]
        private UIButton _prevLevelButton;
        
        [SerializeField]
        private UIButton _nextLevelButton;

        [SerializeField]
        private ProgressStars _stars;

        [SerializeField]
        private MovingWord _startMovingLabel;
    }
}
