/*
 * Builds a word from one MovingLetter per character, centres the letters horizontally, and rocks
 * each one back and forth every frame with a phase that shifts from letter to letter. Awake
 * creates the letter list, Init fills and positions it once, and Update then animates the
 * rotations; the color setter tints every letter.
 */
using System.Collections.Generic;
using Talnofen.Math;
using UnityEngine;

namespace Game.UI
{
    public class MovingWord : UIItem
    {
        // Properties -----------------------       
        public Color color
        {
            set
            {
                int numChildren = _letters.Count;
                for (int i = 0; i < numChildren; i++)
                {
                    _letters[i].color = value;
                }
            }
        }

        // Public fields -----------------------
        public Angle maxLetterRotation = Angle.Degrees(10.0f);
        public float letterRotationFrequency = 1.0f;
        /// <summary>
        /// Total phase spread across the whole word; it is divided by the letter count, so a full
        /// circle over 4 letters shifts each letter by 90 degrees.
        /// </summary>
        public Angle angleAddPerLetter = Angle.fullCircle;

        // Public functions -----------------------
        public void Init(string word)
        {
            // Only the first Init builds letters; later calls keep the existing word even if the
            // text differs.
            if (_inited)
            {
                return;
            }

            int numLetters = word.Length;
            float totalWidth = 0.0f;
            for (int i = 0; i < numLetters; i++)
            {
                string currLetter = word[i].ToString();
                MovingLetter newLetter = Instantiate(_letterPrefab, _trans);
                newLetter.Init(currLetter);
                totalWidth += newLetter.width;
                _letters.Add(newLetter);
            }

            // Position letters
            float currPosX = -totalWidth * 0.5f + _letters[0].width * 0.1f;
            MovingLetter prevLetter = null;
            for (int i = 0; i < numLetters; i++)
            {
                MovingLetter currLetter = _letters[i];
                if (prevLetter != null)
                {
                    // Advances centre to centre: half the previous width plus half the current
                    // one. Widths 20 and 30 give start -23, first centre -13, second centre 12.
                    currPosX += prevLetter.width * 0.5f;
                }
                currPosX += currLetter.width * 0.5f;

                Vector2 pos = currLetter.localPosition;
                pos.x = currPosX;
                currLetter.localPosition = pos;

                prevLetter = currLetter;
            }

            _inited = true;
        }

        // Unity LifeCycle ------------------
        protected override void Awake()
        {
            base.Awake();

            // The list exists only after Awake, so Init has to run after this object has woken.
            _letters = new List<MovingLetter>();
            _trans = transform;
        }

        private void Update()
        {
            // The counter is in radians; multiplying by pi means a frequency of 1 gives one full
            // swing every two seconds.
            _counter += Time.deltaTime * letterRotationFrequency * Mathf.PI;
            float currLetterTimeCounter = _counter;
            int numChildren = _letters.Count;
            Angle dAngle = angleAddPerLetter / numChildren;
            for (int i = 0; i < numChildren; i++)
            {
                MovingLetter currLetter = _letters[i];

                // Sine keeps each letter's tilt between minus and plus maxLetterRotation.
                Angle currLetterRot = maxLetterRotation * Mathf.Sin(currLetterTimeCounter);
                currLetter.rotation = currLetterRot;
                currLetterTimeCounter += dAngle.radians;
            }
        }

        // Private fields -----------------------
        [SerializeField]
        private MovingLetter _letterPrefab;

        private List<MovingLetter> _letters = null;
        private Transform _trans = null;
        private float _counter = 0.0f;
        private bool _inited = false;
    }
}
