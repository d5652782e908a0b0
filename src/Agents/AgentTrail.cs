/*
 * Drives a line renderer as a trail. Point 0 sits on the ball each frame, and each later point
 * eases toward the one before it, so the line lags behind in a chain. Init collapses all points
 * onto the ball, so a reused ball shows no trail from its old place.
 */
using UnityEngine;

namespace Game.Agents
{
    public class AgentTrail : MonoBehaviour
    {
        [SerializeField] private LineRenderer _lineRenderer;
        [SerializeField] private float _lerpSpeed;
        [SerializeField] private float _widthMult;
        [SerializeField] private Transform _renderTrans;

        private Transform _trans;
        private Vector3[] _positions;

        public void Init()
        {
            Vector3 pos = _trans.position;
            int numPositions = _positions.Length;
            for (int i = 0; i < numPositions; ++i)
            { 
                _positions[i] = pos;
            }
            Apply();
        }

        private void Awake()
        {
            // The point count comes from the line renderer as set up in the scene.
            _positions = new Vector3[_lineRenderer.positionCount];
            _trans = transform;
        }

        private void Update()
        {
            _positions[0] = _trans.position;
            int numPositions = _positions.Length;
            // For example, with lerpDelta at 0.5, a point one unit behind its leader closes half
            // that gap in one frame.
            float lerpDelta = Time.deltaTime * _lerpSpeed;
            for (int i = 1; i < numPositions; ++i)
            {
                _positions[i] = Vector3.Lerp(_positions[i], _positions[i - 1], lerpDelta);
            }
            Apply();
        }

        private void Apply()
        {
            _lineRenderer.SetPositions(_positions);
            // Width follows the render transform's X scale, so the trail narrows as the ball
            // stretches.
            _lineRenderer.widthMultiplier = _widthMult * _renderTrans.localScale.x;
        }
    }
}
