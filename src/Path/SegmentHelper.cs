/*
 * Stateless helpers for the four grid directions and for strip meshes. They map a direction to a
 * unit vector, give its perpendicular or opposite, tell the turn sense between two directions, and
 * write triangle indices for vertices laid out in pairs. Undef or unknown input maps to a zero
 * vector or Undef.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path
{
  public class SegmentHelper
  {
    public static Vector3 GetDirectionVec(SegmentDirection dir)
    {
      switch (dir)
      {
        case SegmentDirection.Forward:
          return Vector3.forward;
        case SegmentDirection.Left:
          return Vector3.left;
        case SegmentDirection.Right:
          return Vector3.right;
        case SegmentDirection.Back:
          return Vector3.back;
        default:
          return Vector3.zero;
      }
    }

    /// <summary>
    /// Returns the direction turned 90 degrees clockwise seen from above (Forward→Right,
    /// Right→Back, Back→Left, Left→Forward). StraightSegment treats it as the right-hand side.
    /// </summary>
    public static Vector3 GetPerpDirectionVec(SegmentDirection dir)
    {
      switch (dir)
      {
        case SegmentDirection.Forward:
          return Vector3.right;
        case SegmentDirection.Left:
          return Vector3.forward;
        case SegmentDirection.Right:
          return Vector3.back;
        case SegmentDirection.Back:
          return Vector3.left;
        default:
          return Vector3.zero;
      }
    }

    /// <summary>
    /// LookRotation yaws are Forward 0, Right 90, Back 180 and Left 270. DeltaAngle returns the
    /// signed shortest difference in (-180, 180]. So Forward→Right gives 90 and true, Forward→Left
    /// gives -90 and false, and a reversal gives 180, which counts as clockwise.
    /// </summary>
    public static bool IsClockWise(SegmentDirection startDir, SegmentDirection endDir)
    {
      var startAngle = Quaternion.LookRotation(GetDirectionVec(startDir));
      var endAngle = Quaternion.LookRotation(GetDirectionVec(endDir));
      var delta = Mathf.DeltaAngle(startAngle.eulerAngles.y, endAngle.eulerAngles.y);
      return delta > 0f;
    }

    /// <summary>
    /// Vertices come in pairs (i, i+1), and each step of two emits the quad i..i+3 as two
    /// triangles. For example, four vertices from 0 give (0,1,2),(1,3,2), or (1,0,2),(3,1,2) when
    /// inverted. The loop runs to the end of the whole list, so the strip must be the last vertices
    /// added, starting at startIndex.
    /// </summary>
    public static void CreateStripTriangles(List<Vector3> vertices, List<int> result, int startIndex = 0, bool invert = false)
    {
      var length = vertices.Count;
      for (int i = startIndex; i < length - 2; i += 2)
      {
        var i0 = i;
        var i1 = i + 1;
        var i2 = i + 2;
        var i3 = i + 3;
        if (invert)
        {
          result.Add(i1);
          result.Add(i0);
          result.Add(i2);
          result.Add(i3);
          result.Add(i1);
          result.Add(i2);
        }
        else
        {
          result.Add(i0);
          result.Add(i1);
          result.Add(i2);
          result.Add(i1);
          result.Add(i3);
          result.Add(i2);
        }
      }
    }

    public static SegmentDirection GetOppositeDirection(SegmentDirection dir)
    {
      switch (dir)
      {
        case SegmentDirection.Back:
          return SegmentDirection.Forward;
        case SegmentDirection.Forward:
          return SegmentDirection.Back;
        case SegmentDirection.Left:
          return SegmentDirection.Right;
        case SegmentDirection.Right:
          return SegmentDirection.Left;
        default:
          return SegmentDirection.Undef;
      }
    }
  }
}
