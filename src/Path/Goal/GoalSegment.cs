/*
 * Final segment of the path: a straight piece in one direction, as long as the hole's diameter,
 * with the hole centered on it. Init sets the origin, direction, radius and width and computes the
 * end point. Setup, which needs those values, builds the hole at the segment's midpoint in local
 * coordinates. The center points are just the two ends, and the edges are those ends shifted half
 * the width to each side. Zigzag, hills and bump-up modifiers are refused.
 */
using Talnofen.Math;
using System.Collections.Generic;
using UnityEngine;
using Game.Path.Modifiers;

namespace Game.Path.Goal
{
    public class GoalSegment : Segment
    {
        [SerializeField]
        private GoalHoleMesh _hole;

        private SegmentDirection _direction;
        private Vector3 _directionVec;
        private Vector3 _end;
        private float _width;
        private float _holeRadius;
        private float _length;

        public GoalHoleMesh holeMesh { get { return _hole; } }
        public override SegmentType segmentType { get { return SegmentType.Goal; } }
        public override SegmentDirection startDirection { get { return _direction; } }
        public override SegmentDirection endDirection { get { return _direction; } }
        public override Vector3 start { get { return trans.position; } }
        public override Vector3 end { get { return _end; } protected set { _end = value; } }
        public float holeRadius { get { return _holeRadius; } }

        public void Init(Vector3 origin, SegmentDirection direction, float holeRadius, 
            float width)
        {
            trans.position = origin;
            _direction = direction;
            _holeRadius = holeRadius;
            _width = width;

            // The length equals the diameter, so the hole fits exactly. A radius of 1.5 gives a
            // length of 3.
            _length = holeRadius * 2.0f;

            _directionVec = SegmentHelper.GetDirectionVec(direction);
            _end = this.start + _directionVec * this._length;
        }

        public override void Setup(ref PathProperties properties)
        {
            base.Setup(ref properties);

            // start equals trans.position, so this reduces to half a length along the direction.
            // With a length of 3 it is directionVec × 1.5.
            var localCenter = this.start + (_directionVec * this._length) * 0.5f - trans.position;
            _hole.Create(localCenter, _holeRadius);
        }

        protected override void SetupCenterPoints(List<Vector3> points, ref PathProperties properties)
        {
            points.Add(start);
            points.Add(end);
        }

        protected override bool CanHaveModifier(ModifierType type)
        {
            switch(type)
            {
                case ModifierType.Zigzag:
                case ModifierType.Hills:
                case ModifierType.BumpUp:
                    return false;

                default:
                    return true;
            }
        }

        protected override void SetupEdgePoints(List<Vector3> center, List<Vector3> left, List<Vector3> right)
        {
            // A width of 4 shifts each edge by 2 along the perpendicular direction.
            var offset = SegmentHelper.GetPerpDirectionVec(_direction) * _width * 0.5f;
            right.Add(start + offset);
            right.Add(end + offset);

            left.Add(start - offset);
            left.Add(end - offset);
        }
    }
}
