/*
 * Weighted random picker over obstacle types. Awake gathers the ObstacleTypeProbability components
 * on this object. Init adds each type whose minimum level is reached, with its probability, then
 * normalizes and sets hasObstacles when at least one type was added.
 */
using UnityEngine;
using Talnofen.Math;

namespace Game.Path.Obstacles
{
    [RequireComponent(typeof(ObstacleTypeProbability))]
    public class ObstacleProbabilitySpace : ProbabilitySpace<ObstacleType>
    {
        private ObstacleTypeProbability[] _obstacleProbabilities;
        public bool hasObstacles { get; private set; }

        public void Init(int level)
        {
            var numAvailable = 0;
            for(int i = 0; i < _obstacleProbabilities.Length; i++)
            {
                var obstProb = _obstacleProbabilities[i];
                if(level >= obstProb.minLevel)
                {
                    Add(obstProb.obstacleType, obstProb.probability);
                    numAvailable++;
                }
            }

            // The space is normalized only when something was added, and hasObstacles is set at
            // that point too.
            if(numAvailable > 0)
            {
                NormalizeProbabilitySpace();
                hasObstacles = true;
            }
        }

        private void Awake()
        {
            _obstacleProbabilities = GetComponents<ObstacleTypeProbability>();
        }
    }
}
