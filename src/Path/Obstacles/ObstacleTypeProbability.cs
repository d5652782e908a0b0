/*
 * Inspector entry that pairs an obstacle type with its selection probability and the lowest level
 * at which it can appear. ObstacleProbabilitySpace reads these components from its own object.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Obstacles
{
    public class ObstacleTypeProbability : MonoBehaviour
    {
        [SerializeField]
        private ObstacleType _obstacleType;
        [SerializeField]
        private Probability _probability;
        [SerializeField]
        private int _minLevel;

        public ObstacleType obstacleType { get { return _obstacleType; } }
        public Probability probability { get { return _probability; } }
        public int minLevel { get { return _minLevel; } }
    }
}
