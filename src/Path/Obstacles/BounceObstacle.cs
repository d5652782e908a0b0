/*
 * Bumper that pushes agents away horizontally while they touch it. Collision enter and exit keep a
 * list of the touching rigidbodies on the agents layer. FixedUpdate applies a constant outward
 * force to each of them and widens the spring sphere. Once nothing touches, the sphere eases back
 * to its rest scale.
 */
using Talnofen.Math;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path.Obstacles
{
    [RequireComponent(typeof(Collider))]
    public class BounceObstacle : Obstacle
    {
        [SerializeField]
        private float _springForce;
        [SerializeField]
        private Transform _springSphere;
        [SerializeField]
        private string _agentLayerName = "Agents";
        private List<Rigidbody> _collidingBodies;
        private int _agentLayer;
        private Vector3 _iniSpringScale;

        public override ObstacleType obstacleType { get { return ObstacleType.Bounce; } }

        public override void Init(Vector3 pos, Transform parent)
        {
            // The bumper sits half a unit above the placement point.
            pos.y += 0.5f;
            base.Init(pos, parent);
        }


        private void Awake()
        {
            _collidingBodies = new List<Rigidbody>();
            // NameToLayer returns -1 for an unknown name, and then no collision will match.
            _agentLayer = LayerMask.NameToLayer(_agentLayerName);
            _iniSpringScale = _springSphere.localScale;
        }

        private void FixedUpdate()
        {
            var count = _collidingBodies.Count;
            if(count > 0)
            {
                var pos = trans.position;
                for(int i = 0; i < count; i++)
                {
                    var body = _collidingBodies[i];
                    var bPos = body.position;
                    var dirVec = bPos - pos;
                    // The push is flattened to the ground plane. A body directly above the center
                    // gets a zero vector, and normalizing zero gives zero, so it receives no push.
                    dirVec.y = 0.0f;
                    // The force has the same size at any distance and is added on every physics
                    // step for as long as contact lasts.
                    var force = dirVec.normalized * _springForce;
                    body.AddForce(force);
                }

                // The sphere jumps straight to 1.5 times its rest width in x and z; only the
                // return is eased.
                _springSphere.localScale = Vector3.Scale(_iniSpringScale, new Vector3(1.5f, 1.0f, 1.5f));
            }
            else
            {
                // The sphere closes 5 × fixedDeltaTime of the gap per step, which is 10% with the
                // default step of 0.02.
                _springSphere.localScale = Vector3.Lerp(_springSphere.localScale, _iniSpringScale, Time.fixedDeltaTime * 5.0f);
            }
        }


        private void OnCollisionEnter(Collision collision)
        {
            Debug.Log($"col layer: {collision.gameObject.layer} player layer: {_agentLayer}");

            if(collision.gameObject.layer == _agentLayer)
            {
                var body = collision.rigidbody;
                // The Contains check keeps each body in the list once, so it gets a single push
                // per step.
                if(body != null && !_collidingBodies.Contains(body))
                {
                    _collidingBodies.Add(body);
                }
            }
        }

        private void OnCollisionExit(Collision collision)
        {
            if (collision.gameObject.layer == _agentLayer)
            {
                var body = collision.rigidbody;
                // List.Remove returns false for a body that is not in the list and leaves the list
                // unchanged.
                _collidingBodies.Remove(body);
            }
        }
    }
}
