/*
 * Stretches the ball's visual and turns it to face the velocity as speed rises. Below the minimum
 * speed, the scale eases back to its start value. Above it, X and Y shrink and Z grows by a factor
 * taken from the speed. Init restores the start scale for reuse.
 */
using UnityEngine;
using Talnofen.Math;

namespace Game.Agents
{
    [RequireComponent(typeof(Rigidbody))]
    public class SpeedDeform : MonoBehaviour
    {
        [SerializeField] private RangeF _speedRange;
        [SerializeField] private float _maxDeform;
        [SerializeField] private Transform _renderTrans;

        private Vector3 _iniScale;
        private Rigidbody _rb;

        public void Init()
        {
            _renderTrans.localScale = _iniScale;
        }

        private void Awake()
        {
            _iniScale = _renderTrans.localScale;
            _rb = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            Vector3 vel = _rb.velocity;

            // The check uses squared values, so no square root is needed.
            if (vel.sqrMagnitude < _speedRange.min * _speedRange.min)
            {
                _renderTrans.localScale = Vector3.Lerp(_renderTrans.localScale, _iniScale, 10f * Time.deltaTime);
                return;
            }

            if (vel.sqrMagnitude > Mathf.Epsilon)
            {
                float speed = vel.magnitude;
                // _speedRange.diff divided by the speed past the minimum, clamped to 0..1. With
                // min 5 and diff 10, speed 10 gives 2, clamped to 1, so there is no stretch. Speed
                // 25 gives 0.5: contraScale halves X and Y and doubles Z, and the lerp by 0.5
                // targets 0.75, 0.75 and 1.5 times the start.
                float contraF = Mathf.Clamp01(_speedRange.diff / (speed - _speedRange.min));

                Vector3 contraScale = new Vector3(_iniScale.x * contraF, _iniScale.y * contraF, _iniScale.z / contraF);
                Vector3 targetScale = Vector3.Lerp(_iniScale, contraScale, contraF);
                _renderTrans.localScale = Vector3.Lerp(_renderTrans.localScale, targetScale, 10f * Time.deltaTime);

                if (speed > 0.01f)
                { 
                    Quaternion targetRot = Quaternion.LookRotation(vel);
                    _renderTrans.localRotation = Quaternion.Slerp(_renderTrans.localRotation, targetRot, 10f * Time.deltaTime);
                    _renderTrans.forward = vel;
                }
            }
        }
    }
}
