/*
 * Turns one drag gesture into a launch velocity for one ball. Begin stores the start point, and
 * UpdatePosition feeds the direction and 0..1 strength to the bar. EndAndApply sets the velocity.
 * Input X and Y map to world X and Z, and the velocity points away from the drag.
 */
using UnityEngine;
using Talnofen.Math;
using Talnofen.Utils;

namespace Game.Agents.Forces
{
    public class ForceController : PooledBehaviour
    {
        [SerializeField] private ForceRender _render;

        [HideInInspector] public Agent targetAgent;

        private float _maxDistance;
        private float _maxForce;
        private Vector3 _startPosition;

        private Vector3 _diff;

        public void Begin(Vector3 position, float maxDistance, float maxForce)
        {
            _startPosition = position;
            _diff = Vector3.zero;
            _render.Begin(targetAgent.trans, Vector3.forward);
            _maxDistance = maxDistance;
            _maxForce = maxForce;
        }

        public void UpdatePosition(Vector3 position)
        {
            _diff = _startPosition - position;

            float force = Mathf.Clamp01(_diff.magnitude / _maxDistance);
            Vector3 fixedDiff = new Vector3(_diff.x, 0f, _diff.y).normalized;
            _render.UpdateForceRender(fixedDiff, force);
        }

        public void EndAndApply()
        {
            float magnitude = _diff.magnitude;
            if (magnitude > Mathf.Epsilon)
            {
                Vector3 fixedDiff = new Vector3(_diff.x, 0f, _diff.y);
                fixedDiff /= magnitude;
                // Speed is the drag length over _maxDistance, clamped to 1, times _maxForce. With
                // values of 200 and 10, a drag of 100 gives 5, and any drag of 200 or more gives
                // 10.
                float diffMag = Mathf.Clamp01(magnitude / _maxDistance) * _maxForce;
                fixedDiff *= diffMag;

                targetAgent.SetVel(fixedDiff);
            }

            _render.End();
        }
    }
}
