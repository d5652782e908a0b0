/*
 * A straight path piece along one grid direction, running from the transform position to start
 * plus direction times length. Init must run before AddModifier or Setup, because end is computed
 * there. It accepts every modifier. Bump modifiers replace the two plain center points with a
 * sine-shaped profile, and the edge points are offset half the width to each side.
 */
using System.Collections.Generic;
using Game.Path.Modifiers;
using Talnofen.Math;
using UnityEngine;

namespace Game.Path
{
  public class StraightSegment : Segment
  {
    private SegmentDirection _direction;
    private Vector3 _directionVec;
    private Vector3 _end;
    private float _length;
    private float _width;

    public override SegmentType segmentType => SegmentType.Straight;
    public override SegmentDirection startDirection => _direction;
    public override SegmentDirection endDirection => _direction;
    public override Vector3 start => trans.position;

    public override Vector3 end
    {
      get => _end;
      protected set => _end = value;
    }

    public void Init(Vector3 origin, SegmentDirection direction, float width, float length)
    {
      trans.position = origin;
      _direction = direction;
      _directionVec = SegmentHelper.GetDirectionVec(direction);
      _width = width;
      _length = length;
      // Ramp modifiers later move only this end vertically, so a ramped floor slopes from start to
      // the moved end.
      _end = start + (_directionVec * _length);
    }

    protected override void SetupCenterPoints(List<Vector3> points, ref PathProperties properties)
    {
      // If both bumps were added, BumpUp wins.
      if (HasModifier(ModifierType.BumpUp))
      {
        var height = properties.bumpHeight;
        CreateBumpPoints(points, height);
      }
      else if (HasModifier(ModifierType.BumpDown))
      {
        var height = -properties.bumpHeight;
        CreateBumpPoints(points, height);
      }
      else
      {
        points.Add(start);
        points.Add(end);
      }
    }

    protected override bool CanHaveModifier(ModifierType type)
    {
      return true;
    }

    protected override void SetupEdgePoints(List<Vector3> center, List<Vector3> left, List<Vector3> right)
    {
      // The perpendicular points right, so width 4 puts the right edge 2 units along it and the
      // left edge 2 units opposite, at each center point's height.
      var offset = SegmentHelper.GetPerpDirectionVec(_direction) * _width * 0.5f;
      var count = center.Count;
      for (int i = 0; i < count; i++)
      {
        var point = center[i];
        right.Add(point + offset);
        left.Add(point - offset);
      }
    }

    /// <summary>
    /// Produces 32 points: start, 30 samples from 20% to 80% of the way, and end. The samples are
    /// raised by sin of an angle running from zero to pi times height, so the first and last fifths
    /// stay flat and the bump is tallest near the middle. A negative height makes a dip.
    /// </summary>
    private void CreateBumpPoints(List<Vector3> points, float height)
    {
      points.Add(start);
      var s = Vector3.Lerp(start, end, 0.2f);
      var e = Vector3.Lerp(start, end, 0.8f);
      float t = 0f;
      var steps = 30;
      // With 30 samples the step is 1/29. Accumulating it in t puts the last sample at about t =
      // 1.
      float step = 1f / (steps - 1);
      var startAngle = Angle.zero;
      var endAngle = Angle.pi;
      for (int i = 0; i < steps; i++)
      {
        var point = Vector3.Lerp(s, e, t);
        var angle = Angle.Lerp(startAngle, endAngle, t);
        point.y += Mathf.Sin(angle.radians) * height;
        points.Add(point);
        t += step;
      }
      points.Add(end);
    }
  }
}
