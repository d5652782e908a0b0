/*
 * Single character of an animated word: it measures its own preferred width and exposes local
 * position and a z-axis rotation so MovingWord can lay out and wobble each letter.
 */
using Talnofen.Math;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class MovingLetter : Label
    {
        // Properties -----------------------
        public float width { get; private set; }

        public Vector2 localPosition
        {
            get { return _trans.localPosition; }
            set { _trans.localPosition = value; }
        }

        public Angle rotation
        {
            // Rotates about the z axis only, so the letter tilts within the UI plane.
            set { _trans.localRotation = Quaternion.Euler(0.0f, 0.0f, value.degrees); }
        }

        // Public functions -----------------------        
        public void Init(string character)
        {
            text = character;

            RectTransform mainTextTrans = mainText.GetComponent<RectTransform>();
            // The preferred width of the rendered text is what MovingWord adds up to space letters
            // side by side.
            width = LayoutUtility.GetPreferredWidth(mainTextTrans);
            // The transform is cached only here, so localPosition and rotation must not be used
            // before Init.
            _trans = transform;
        }

        // Private fields -----------------------
        private Transform _trans = null;
    }
}
