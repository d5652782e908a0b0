/*
 * Obstacle of type Cross that places itself half a unit above the given point.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Obstacles
{
    public class CrossObstacle : Obstacle
    {
        public override ObstacleType obstacleType { get { return ObstacleType.Cross; } }

        public override void Init(Vector3 pos, Transform parent)
        {
            pos.y += 0.5f;
            base.Init(pos, parent);
        }
    }
}
