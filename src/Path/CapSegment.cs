/*
 * Builds a rounded end piece for the path: one center point at the cap's origin and, on each side,
 * an arc of edge points at half the path width around that origin. Init places the cap and stores
 * its heading. SetupCenterPoints and SetupEdgePoints fill the point lists. GetEdgePointPerp later
 * reads those edge lists back as outward directions from the origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path
{   
    public class CapSegment : Segment
    {
        SegmentDirection _direction;
        Vector3 _directionVec;
        Vector3 _end;
        float _width;
        float _length;

        public override SegmentType segmentType { get { return SegmentType.Cap; } }
        public override SegmentDirection startDirection { get { return _direction; } }
        public override SegmentDirection endDirection { get { return _direction; } }
        public override Vector3 start { get { return trans.position; } }
        public override Vector3 end { get { return _end;  } protected set { _end = value; } }

        public void Init(Vector3 origin, SegmentDirection direction, float width) {
            trans.position = origin;
            _direction = direction;
            _directionVec = SegmentHelper.GetDirectionVec(direction);
            _width = width;

            _end = start + _directionVec * _length;
        }

        /// <summary>
        /// Returns the unit vector from the cap origin to the edge point at index, or zero when
        /// index is past the end of that side's list. Every edge point lies half a width from
        /// start, so this is the radial direction of the rounded end.
        /// </summary>
        public override Vector3 GetEdgePointPerp(EdgeSide side, int index)
        {
            List<Vector3> points = null;

            switch(side) {
                case EdgeSide.Left:
                    points = _leftPoints;
                    break;
                
                case EdgeSide.Right:
                    points = _rightPoints;
                    break;
            }

            if(index >= points.Count)
                return Vector3.zero;

            return (points[index] - start).normalized;
        }

        protected override bool CanHaveModifier(Modifiers.ModifierType type)
        {
            // No bump points on caps.
            // Cap is at the start and the end.
            // Bump points would intersect.
            if(type == Modifiers.ModifierType.BumpUp)
                return false;

            return true;
        }

        protected override void SetupCenterPoints(List<Vector3> points, ref PathProperties properties)
        {
            // A cap contributes only its origin as a center point, and both edge arcs are centred
            // on it.
            points.Add(start);
        }

        protected override void SetupEdgePoints(List<Vector3> center, List<Vector3> left, List<Vector3> right)
        {
            Vector3 perpDir = SegmentHelper.GetPerpDirectionVec(_direction);
            // The right arc sweeps from the heading toward the negative perpendicular and the left
            // arc toward the positive one, so together the two arcs round off the end.
            CreateEdgePoints(_directionVec, -perpDir, right);
            CreateEdgePoints(_directionVec, perpDir, left);
        }

        void CreateEdgePoints(Vector3 startDir, Vector3 endDir, List<Vector3> result) {
            Quaternion startRotation = Quaternion.LookRotation(startDir);
            Quaternion endRotation = Quaternion.LookRotation(endDir);

            int numPoints = 10;

            float t = 0f;
            // Ten samples with a step of 1/9 give t = 0, 0.111, … up to about 1, so the first and
            // last points sit at the two ends of the sweep.
            float step = 1f / (numPoints - 1);

            // The sign of the signed yaw difference between the two rotations decides whether the
            // local left or right axis is swept, which mirrors the arc for the two sides.
            bool rotateClockwise = Mathf.DeltaAngle(startRotation.eulerAngles.y, endRotation.eulerAngles.y) > 0f;
            Vector3 pointAngle = rotateClockwise ? Vector3.left : Vector3.right;

            for(int i = 0; i < numPoints; ++i) {
                Vector3 angle = Quaternion.Slerp(startRotation, endRotation, t) * pointAngle;
                // Each sample lies half the path width from start; width 2, for example, puts
                // every point 1 unit from the origin.
                Vector3 posVec = start + angle * (_width * 0.5f);
                result.Add(posVec);
                t += step;
            }
        }
    }
}
