/*
 * Single box that takes a random uniform size on Init and is raised by 0.6 of that size before it
 * is placed, so a size of 2 lifts it by 1.2.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Obstacles
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class BoxObstacle : Obstacle
    {
        [SerializeField]
        private RangeF _sizeRange;

        public override ObstacleType obstacleType { get { return ObstacleType.Box; } }

        public override void Init(Vector3 pos, Transform parent)
        {
            var size = _sizeRange.random;
            var localScale = new Vector3(size, size, size);
            // The scale is set first because the lift below is derived from it.
            trans.localScale = localScale;

            pos.y += localScale.y * 0.6f;
            base.Init(pos, parent);
        }
    }
}
