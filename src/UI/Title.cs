/*
 * Title block whose animated word is built from the serialized text and tinted with the track
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class Title : MonoBehaviour
    {
        // Public functions ------------------
        public void Init()
        {
            _movingWord.Init(_movingWordText);
            // The colour is applied after the letters exist, because the word's colour setter only
            // tints letters already built.
            ResetColor();
        }

        public void ResetColor()
        {
            _movingWord.color = Graphics.ColorScheme.GetColorUI(Graphics.ColorType.Track);
        }

        // Private fields ------------------
        [SerializeField]
        private string _movingWordText;

        [SerializeField]
        private Label _titleTopWord;

        [SerializeField]
        private MovingWord _movingWord;
    }
}
