/*
 * Eases the camera toward a top-down view of a bounds volume. PlaceToShow aims 10 units above the
 * center, looking straight down. Until it is called, the target is the start pose captured in
 * Awake.
 */
using UnityEngine;

namespace Game.Cam
{
    [RequireComponent(typeof(Camera))]
    public class PlaceToShowBounds : MonoBehaviour
    {
        [SerializeField] private float _lerpSpeed;

        private Camera _cam;
        private Transform _trans;
        private Vector3 _targetPos;
        private Quaternion _targetRot;

        public void PlaceToShow(Bounds bounds)
        {
            _targetRot = Quaternion.LookRotation(Vector3.down);
            _targetPos = bounds.center + Vector3.up * 10f;
        }

        private void Awake()
        {
            _trans = transform;
            _cam = GetComponent<Camera>();
            _targetPos = _trans.position;
            _targetRot = _trans.localRotation;
        }

        private void FixedUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            _trans.position = Vector3.Lerp(_trans.position, _targetPos, _lerpSpeed * Time.deltaTime);
            _trans.localRotation = Quaternion.Slerp(_trans.localRotation, _targetRot, _lerpSpeed * Time.deltaTime);
        }
    }
}
