/*
 * Places obstacles along a path for a level. Init loads the type weights for the level. Then, for
 * each segment except the first two and the last two, it runs the difficulty's obstacle test; on
 * success it takes a weighted random type from the pool and places it at the segment's first
 * center point. Reset returns every placed obstacle to its pool and clears the probability space
 * before running Init again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path.Obstacles
{
    public class ObstacleManager : MonoBehaviour
    {
        [SerializeField]
        private ObstaclePoolManager _poolManager;
        [SerializeField]
        private ObstacleProbabilitySpace _probabilitySpace;

        private Transform _parent;
        private List<Obstacle> _obstacles;

        public void Init(int level, List<Segment> segments, PathDifficulty pathDifficulty)
        {
            _probabilitySpace.Init(level);
            if(_probabilitySpace.hasObstacles == false)
            {
                return;
            }

            var numSegments = segments.Count;
            // With 10 segments, i runs from 2 to 7, which keeps the start and end of the path
            // clear.
            for(int i = 2; i < numSegments - 2; i++)
            {
                if(pathDifficulty.obstacleProbability.Test())
                {
                    var s = segments[i];
                    var obstType = _probabilitySpace.randomItem;
                    var origin = s.centerPoints[0];
                    var obst = _poolManager.GetNext(obstType);
                    // A BoxGroup needs the pool manager to fetch its boxes.
                    if(obstType == ObstacleType.BoxGroup)
                    {
                        (obst as BoxGroup).Init(origin, _parent, _poolManager);
                    }
                    else
                    {
                        obst.Init(origin, _parent);
                    }
                    
                    _obstacles.Add(obst);
                }
            }
        }

        public void Reset(int level, List<Segment> segments, PathDifficulty pathDifficulty)
        {
            // The space is cleared first so that Init adds the level's types to an empty space.
            _probabilitySpace.Clear();
            var count = _obstacles.Count;
            for(int i = 0; i < count; i++)
            {
                var obstacle = _obstacles[i];
                _poolManager.Remove(obstacle);
            }
            _obstacles.Clear();

            Init(level, segments, pathDifficulty);
        }

        private void Awake()
        {
            _parent = transform;
            _obstacles = new List<Obstacle>();
        }
    }
}
