/*
 * Obstacle that scatters a random number of pooled boxes around its position. Each box lies within
 * 2 units, takes a random uniform scale and is parented to the group. Re-initializing first hands
 * the previous boxes back to the pool.
 */
using System.Collections.Generic;
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Obstacles
{
    public class BoxGroup : Obstacle
    {
        [SerializeField]
        private RangeI _boxCountRange;
        [SerializeField]
        private RangeF _boxSizeRange;

        private List<Obstacle> _boxes = new List<Obstacle>();

        public override ObstacleType obstacleType { get { return ObstacleType.BoxGroup; } }

        public void Init(Vector3 pos, Transform parent, ObstaclePoolManager poolManager)
        {
            base.Init(pos, parent);
            // The lift is applied after base.Init, so only the boxes' anchor is raised, not the
            // group itself.
            pos.y += 0.5f;

            // The boxes of the group's last use go back to their pool first.
            for (int i = 0; i < _boxes.Count; i++)
            {
                poolManager.Remove(_boxes[i]);
            }
            _boxes.Clear();

            var boxCount = _boxCountRange.random;
            if(boxCount == 0)
            {
                return;
            }

            var radius = 2.0f;
            // The distance is uniform in 0–2, so boxes cluster more densely toward the center.
            for (int i = 0; i < boxCount; i++)
            {
                var obst = poolManager.GetNext(ObstacleType.Box);
                var angle = Angle.randomCircle;
                var obstPos = pos + new Vector3(angle.cosine, 0.0f, angle.sine) * Random.Range(0.0f, radius);
                obst.Init(obstPos, trans);
                var s = _boxSizeRange.random;
                // The scale is set after the box's own Init, so this size is the one that stays.
                obst.trans.localScale = new Vector3(s, s, s);
                _boxes.Add(obst);
            }
        }
    }
}
