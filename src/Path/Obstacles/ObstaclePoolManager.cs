/*
 * Routes obstacle requests and returns to the ObstaclePool components on the same object, keyed by
 * obstacle type. GetNext returns null for a type with no pool. Remove hands an obstacle back to
 * its type's pool, or destroys it when that type has no pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path.Obstacles
{
    [RequireComponent(typeof(ObstaclePool))]
    public class ObstaclePoolManager : MonoBehaviour
    {
        private Dictionary<ObstacleType, ObstaclePool> _typeToPool;
        private ObstaclePool[] _pools;

        public Obstacle GetNext(ObstacleType obstacleType)
        {
            if(_typeToPool.ContainsKey(obstacleType) == false)
            {
                return null;
            }

            return _typeToPool[obstacleType].GetNext();
        }

        public void Remove(Obstacle obstacle)
        {
            if(_typeToPool.ContainsKey(obstacle.obstacleType))
            {
                _typeToPool[obstacle.obstacleType].AddToPool(obstacle);
            }
            else
            {
                Destroy(obstacle.gameObject);
            }
        }

        private void Awake()
        {
            _pools = GetComponents<ObstaclePool>();
            _typeToPool = new Dictionary<ObstacleType, ObstaclePool>();
            for(int i = 0; i < _pools.Length; i++)
            {
                var pool = _pools[i];
                // Dictionary.Add throws on a duplicate key, so two pools with the same type make
                // Awake fail.
                _typeToPool.Add(pool.obstacleType, pool);
            }
        }
    }
}
