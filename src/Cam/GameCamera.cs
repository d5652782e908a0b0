/*
 * Moves the camera either to follow a target at a fixed offset or to frame a bounds volume, easing
 * each physics step. ShowTrack eases toward a computed framing point, while ShowTrackImmediate
 * jumps there at once. Init only sizes the background quad, and it needs Awake to have run first.
 */
using UnityEngine;

namespace Game.Cam
{
    public enum GameCameraState
    {
        Idle,
        FollowTarget,
        ShowPath
    }

    [RequireComponent(typeof(Camera))]
    public class GameCamera : MonoBehaviour
    {
        [SerializeField] private BackgroundQuad _backQuad;

        private Vector3 _followOffset;
        private Transform _trans;
        private Transform _target;
        private Vector3 _showTrackPosition;
        private GameCameraState _state;
        private Camera _cam;

        public void Init()
        {
            _backQuad.Init(_cam);
        }

        public void FollowTarget(Transform target)
        {
            _state = GameCameraState.FollowTarget;
            _target = target;
        }

        public void ShowTrack(Bounds bounds)
        {
            _state = GameCameraState.ShowPath;
            _showTrackPosition = CalcShowTrackPosition(bounds);
        }

        public void ShowTrackImmediate(Bounds bounds)
        {
            _state = GameCameraState.Idle;
            _showTrackPosition = CalcShowTrackPosition(bounds);
            _trans.position = _showTrackPosition;
        }

        private void Awake()
        {
            _trans = transform;
            // The starting world position becomes the follow offset. The camera therefore keeps
            // the same placement relative to the target that it had relative to the origin.
            _followOffset = _trans.position;
            _cam = GetComponent<Camera>();
        }

        private void FixedUpdate()
        {
            float delta = Time.fixedDeltaTime;
            switch (_state)
            {
                case GameCameraState.FollowTarget:
                {
                    // If the target is unset or destroyed, the camera stays where it is.
                    if (_target == null)
                        return;

                    Vector3 targetPosition = _target.position + _followOffset;
                    LerpTo(targetPosition, delta);
                }
                break;

                case GameCameraState.ShowPath:
                {
                    LerpTo(_showTrackPosition, delta);
                }
                break;
            }
        }

        private void LerpTo(Vector3 target, float delta)
        {
            // Moves a fixed share of the remaining gap each step, for example 20% with a 0.02 s
            // step. Motion therefore slows near the target, and Lerp clamps the fraction at 1.
            _trans.position = Vector3.Lerp(_trans.position, target, delta * 10f);
        }

        private Vector3 CalcShowTrackPosition(Bounds bounds)
        {
            float halfFOV = 0.5f * _cam.fieldOfView * Mathf.Deg2Rad;
            float tanHalfFOV = Mathf.Tan(halfFOV);

            Vector3 vecSize = bounds.max - bounds.min;
            float maxSize = Mathf.Max(vecSize.x, vecSize.y, vecSize.z);
            // A size s fills the vertical fov at distance s/(2·tan(fov/2)), and the 1.5 factor
            // adds a margin. For example, a largest side of 20 at a 60° fov gives about 26 units.
            float requiredDistance = 1.5f * maxSize / (2f * tanHalfFOV);

            _state = GameCameraState.ShowPath;

            // Backs away from the center along the camera's current facing, so the rotation is
            // left unchanged.
            return bounds.center - _trans.forward * requiredDistance;
        }
    }
}
