/*
 * Builds a curved segment that turns the path from one heading to another along a circular arc.
 * Init derives the arc's radius, pivot and end point from the two headings and the segment length.
 * SetupCenterPoints samples ten points on that arc around the pivot. SetupEdgePoints then offsets
 * each sample toward or away from the pivot by half the width to form the inner and outer edges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path
{
    public class CornerSegment : Segment
    {
        Vector3 _end;
        SegmentDirection _startDirection;
        SegmentDirection _endDirection;
        float _width;
        float _length;
        float _radius;

        Vector3 _pivot;

        public override SegmentType segmentType { get { return SegmentType.Corner; } }

        public override Vector3 start { get { return trans.position; } }
        public override Vector3 end { get { return _end; } protected set { _end = value; } }
        public override SegmentDirection startDirection { get { return _startDirection; } }
        public override SegmentDirection endDirection { get { return _endDirection; } }
        public bool isClockWise { get; private set; }

        public void Init(Vector3 origin, SegmentDirection startDirection, SegmentDirection endDirection, float width, float length) {
            trans.position = origin;

            _startDirection = startDirection;
            _endDirection = endDirection;
            _width = width;
            _length = length;

            // The arc radius is three quarters of the segment length; length 4 gives radius 3.
            _radius = length * 0.75f;

            Vector3 startDir = SegmentHelper.GetDirectionVec(startDirection) * _radius;
            Vector3 endDir = SegmentHelper.GetDirectionVec(endDirection) * _radius;

            // The end lies one radius along the start heading plus one along the end heading, and
            // the pivot one radius along the end heading. With radius 3, the pivot is origin +
            // 3·endDir and the end is origin + 3·startDir + 3·endDir.
            _end = origin + startDir + endDir;
            _pivot = origin + endDir;

            this.isClockWise = SegmentHelper.IsClockWise(_startDirection, _endDirection);
        }

        /// <summary>
        /// Corners refuse start, goal and bump modifiers; every other type is allowed.
        /// </summary>
        protected override bool CanHaveModifier(Modifiers.ModifierType type)
        {
            switch(type) {
                case Modifiers.ModifierType.Start:
                case Modifiers.ModifierType.Goal:
                case Modifiers.ModifierType.BumpUp:
                    return false;
            }

            return true;
        }


        protected override void SetupCenterPoints(List<Vector3> points, ref PathProperties properties)
        {
            /*
             *           E
             *          ^
             *     <-----
             * S
            */

            Vector3 startDirection = SegmentHelper.GetDirectionVec(this.startDirection);
            Vector3 endDirection = SegmentHelper.GetDirectionVec(this.endDirection);

            Quaternion startRotation = Quaternion.LookRotation(startDirection, Vector3.up);
            Quaternion endRotation = Quaternion.LookRotation(endDirection, Vector3.up);

            // Which local axis is swept depends on the turn direction. The rotated vector, scaled
            // by the radius and added to the pivot, then lands on the arc between origin and end.
            Vector3 pointAngle = this.isClockWise ? Vector3.left : Vector3.right;

            int numPoints = 10;

            float t = 0f;
            // Ten samples with a step of 1/9 run t from 0 to about 1, covering the whole turn.
            float step = 1f / (numPoints - 1);

            float startY = this.start.y;
            float endY = this.end.y;

            for(int i = 0; i < numPoints; ++i)
            {
                Vector3 angle = Quaternion.Slerp(startRotation, endRotation, t) * pointAngle;
                Vector3 posVec = angle * _radius;

                Vector3 pos = _pivot + posVec;
                // Height is interpolated linearly from start.y to end.y rather than taken from the
                // arc, so any height difference between the ends becomes an even slope across the
                // samples.
                pos.y = Mathf.Lerp(startY, endY, t);

                points.Add(pos);

                t += step;
            }
        }

        protected override void SetupEdgePoints(List<Vector3> center, List<Vector3> left, List<Vector3> right)
        {
            int numCenterPoints = center.Count;
            // This is the same turn test that set isClockWise; it decides which edge lies on the
            // pivot side.
            bool isLeft = SegmentHelper.IsClockWise(_startDirection, _endDirection);

            for(int i = 0; i < numCenterPoints; ++i) {
                Vector3 centerPos = center[i];
                // The offset is the horizontal direction toward the pivot, scaled to half the
                // width. Zeroing y keeps each edge point at its center point's height; width 2,
                // for example, moves each edge 1 unit in or out.
                Vector3 vec = _pivot - centerPos;
                vec.y = 0f;

                Vector3 dir = vec.normalized * (_width * 0.5f);

                // For a clockwise turn the left edge moves away from the pivot and the right edge
                // toward it; otherwise the roles swap.
                if(isLeft) {
                    left.Add(centerPos - dir);
                    right.Add(centerPos + dir);
                }
                else {
                    left.Add(centerPos + dir);
                    right.Add(centerPos - dir);
                }
            }
        }
    }
}
