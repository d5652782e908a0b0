/*
 * Pooled base for path obstacles. Each reports its ObstacleType, and Init sets the world position
 * and then the parent. Subclasses override Init to adjust the position.
 */
using Talnofen.Utils;
using UnityEngine;

namespace Game.Path.Obstacles
{
    public abstract class Obstacle : PooledBehaviour
    {
        public abstract ObstacleType obstacleType { get; }

        public virtual void Init(Vector3 pos, Transform parent)
        {
            trans.position = pos;
            trans.parent = parent;
        }
    }
}
