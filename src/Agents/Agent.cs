/*
 * A pooled ball driven by a rigidbody, which owns a separate light and resets its trail and
 * stretch when reused. Init places the ball, zeroes its velocity and colors the light with the
 * track color. Each physics step, a short downward ray records the last floor point, raised one
 * unit, as a position to return to.
 */
using UnityEngine;
using Talnofen.Utils;
using Game.Graphics;

namespace Game.Agents
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(AgentTrail))]
    [RequireComponent(typeof(SpeedDeform))]
    public class Agent : PooledBehaviour
    {
        [SerializeField] private AgentLight _agentLightPrefab;
        [SerializeField] private LayerMask _raycastLayers;
        [SerializeField] private LayerMask _trackFloorLayer;
        /// <summary>
        /// The length of the ray below the ball's center. Floor further below than this is not
        /// seen.
        /// </summary>
        [SerializeField] private float _raycastDistance = 1f;

        private Rigidbody _rb;
        private AgentLight _light;
        private RaycastHit[] _floorHits;
        private AgentTrail _trail;
        private SpeedDeform _speedDeform;

        public Vector3 lastSafePosition { get; private set; }

        public void Init(Vector3 pos)
        {
            trans.position = pos;
            _rb.velocity = new Vector3();
            Color trackColor = ColorScheme.GetColor(ColorType.Track);
            _light.Init(this, trackColor);
            _trail.Init();
            _speedDeform.Init();
        }

        public void SetVel(Vector3 vel)
        { 
            _rb.velocity = vel;
        }

        private void Awake()
        {
            _rb = GetComponent<Rigidbody>();
            // The light is a separate object that follows the ball through its own FixedUpdate
            // once Init has given it this agent.
            _light = Instantiate(_agentLightPrefab);
            // A one-element buffer, so only the first hit reported is examined.
            _floorHits = new RaycastHit[1];
            _trail = GetComponent<AgentTrail>();
            _speedDeform = GetComponent<SpeedDeform>();
        }

        private void FixedUpdate()
        {
            Ray ray = new Ray(trans.position, Vector3.down);
            if (Physics.RaycastNonAlloc(ray, _floorHits, _raycastDistance, _raycastLayers) > 0)
            {
                // The ray can hit any of _raycastLayers, but only floor-layer hits update the
                // position. A hit on any other surface keeps the previous value.
                if (LayerUtils.LayerInMask(_floorHits[0].collider.gameObject.layer, _trackFloorLayer))
                { 
                    lastSafePosition = _floorHits[0].point + Vector3.up;
                }
            }
        }
    }
}
