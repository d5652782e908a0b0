/*
 * Draws the aim bar over a ball: a canvas that follows the ball, turns on Y toward the drag, and
 * fills two images. _barBack shows the show/hide amount, and _bar shows the strength times that
 * amount. Begin starts a show and snaps the rotation. End starts a hide and stops following.
 * Animation and turning use unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using Talnofen.Math;

namespace Game.Agents.Forces
{
    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(RectTransform))]
    public class ForceRender : MonoBehaviour
    {
        [SerializeField] private float _showHideDuration = 0.5f;
        [SerializeField] private Vector3 _positionOffset;

        [SerializeField] private Image _barBack;
        [SerializeField] private Image _bar;

        [SerializeField] private float _rotationLerpSpeed;

        private Transform _trans;
        private Vector3 _defaultEulerAngles;

        /// <summary>
        /// The current show amount, from 0 (hidden) to 1 (shown), which scales both fills.
        /// </summary>
        private float _fillMult;
        private float _targetFillMult;
        /// <summary>
        /// Progress of the current show or hide, from 0 to 1. At 1, Update stops changing the
        /// fills.
        /// </summary>
        private float _animProgress;
        private float _progress;

        private Angle _targetRotAngle;

        private Transform _agentTransform;

        public void Begin(Transform agentTransform, Vector3 direction)
        {
            _agentTransform = agentTransform;
            UpdateForceRender(direction, 0f);
            _targetFillMult = 1f;
            _animProgress = 0f;
            // Snaps to the direction just set, so the bar does not swing in from its previous
            // angle.
            _trans.localRotation = Quaternion.Euler(0f, _targetRotAngle.degrees, 0f);
        }

        public void UpdateForceRender(Vector3 direction, float progress)
        {
            // The Y rotation is the vector angle of (-x, z) minus 90 degrees.
            _targetRotAngle = Angle.VectorAngle(new Vector2(-direction.x, direction.z)) - Angle.Degrees(90f);
            _progress = Mathf.Clamp01(progress);
            // Scaled by _fillMult, so the strength grows into view as the bar appears.
            _bar.fillAmount = _progress * _fillMult;
        }

        public void End()
        {
            _targetFillMult = 0f;
            _animProgress = 0f;
            _agentTransform = null;
        }

        private void Awake()
        {
            _trans = transform;
            _defaultEulerAngles = _trans.localRotation.eulerAngles;

            _targetFillMult = 0f;
            _fillMult = 0f;
            _animProgress = 1f;

            _barBack.fillAmount = 0f;
            _bar.fillAmount = 0f;
        }

        private void FixedUpdate()
        {
            if (_agentTransform != null)
            { 
                // Position follows the ball in physics steps, while rotation and fill update every
                // frame.
                _trans.position = _agentTransform.position + _positionOffset;
            }
        }

        private void Update()
        {
            float deltaTime = Time.unscaledDeltaTime;

            if (_animProgress < 1f)
            {
                _animProgress += deltaTime / _showHideDuration;
                if (_animProgress > 1f)
                {
                    _animProgress = 1f;
                }

                // Lerping from the current value by a rising fraction eases the change and lands
                // exactly on the target at 1. For example, a 0.5 s duration at 60 fps adds about
                // 0.033 per frame.
                _fillMult = Mathf.Lerp(_fillMult, _targetFillMult, _animProgress);
                _barBack.fillAmount = _fillMult;
                _bar.fillAmount = _progress * _fillMult;
            }

            // Turns only while the bar is visible. Once it is hidden, it keeps its last angle.
            if (_fillMult > 0f)
            { 
                Quaternion targetRotation = Quaternion.Euler(0f, _targetRotAngle.degrees, 0f);
                _trans.localRotation = Quaternion.Slerp(_trans.localRotation, targetRotation, _rotationLerpSpeed * deltaTime);
            }
        }
    }
}
