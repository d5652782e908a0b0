/*
 * A BehaviourPool of Obstacle that exposes read-only an ObstacleType assigned in the Unity
 * Inspector.
 */
using Talnofen.Utils;
using UnityEngine;

namespace Game.Path.Obstacles
{
    public class ObstaclePool : BehaviourPool<Obstacle>
    {
        [SerializeField]
        private ObstacleType _obstacleType;

        public ObstacleType obstacleType { get { return _obstacleType; } }
    }
}
