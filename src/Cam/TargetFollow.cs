/*
 * Follows a transform at the offset it had when SetTarget was called, easing toward it each
 * physics step by _lerpSpeed times the fixed step.
 */
using UnityEngine;

namespace Game.Cam
{
    public class TargetFollow : MonoBehaviour
    {
        [SerializeField] private float _lerpSpeed;

        private Transform _target;
        private Vector3 _offset;
        private Transform _trans;

        public void SetTarget(Transform target)
        {
            _target = target;
            if (_target != null)
            {
                // A null target stops following and keeps the old offset.
                _offset = _trans.position - target.position;
            }
        }

        private void Awake()
        {
            _trans = transform;
            _offset = new Vector3();
        }

        private void FixedUpdate()
        {
            if (_target != null)
            {
                Vector3 targetPosition = _target.position + _offset;
                // Lerp clamps the fraction at 1, so a large _lerpSpeed snaps straight to the
                // target.
                _trans.position = Vector3.Lerp(_trans.position, targetPosition, _lerpSpeed * Time.fixedDeltaTime);
            }
        }
    }
}
