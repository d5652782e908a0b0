/*
 * Builds one side's wall along a segment edge as a thick strip: a top, an outer face, an inner
 * face and two end caps, written into a reused dynamic mesh. Edge points are taken relative to
 * this object's position and lowered by the below-floor height. Inner points are pushed toward the
 * center by the thickness along the center-to-edge direction. All buffers are cleared on each
 * call, so the wall can be rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path
{
  public class WallMesh : MonoBehaviour
  {
    [SerializeField]
    private EdgeSide _side;

    private List<Vector3> _inPoints;
    private List<Vector3> _outPoints;
    private List<Vector3> _outNormals;

    private List<Vector3> _vertices;
    private List<int> _triangles;

    public Mesh mesh { get; private set; }
    public EdgeSide edgeSide => _side;

    private string meshName
    {
      get
      {
        switch (_side)
        {
          case EdgeSide.Left:
            return "Left Wall";
          case EdgeSide.Right:
            return "Right Wall";
          default:
            return "";
        }
      }
    }

    public void CreateMesh(Segment segment, float thickness, float heightAbove, float heightBelow)
    {
      _inPoints.Clear();
      _outPoints.Clear();
      _outNormals.Clear();
      _vertices.Clear();
      _triangles.Clear();

      mesh.name = meshName;

      var pos = transform.position;
      var edge = segment.GetEdgePoints(_side);

      var count = edge.Count;
      for (int i = 0; i < count; i++)
      {
        var edgeP = edge[i];
        // Only the translation is removed. Rotation and scale of this object are not accounted
        // for.
        edgeP -= pos;
        // The wall is lowered by heightBelow and then raised by above+below. For example, above
        // 0.5 and below 1 give a wall 1.5 tall, from 1 under to 0.5 over the edge.
        edgeP.y -= heightBelow;

        var normal = segment.GetEdgePointPerp(_side, i);
        _outNormals.Add(normal);
        // The outer face sits on the edge itself. Thickness 0.2 puts the inner face 0.2 toward the
        // path's center.
        var width = normal * thickness;
        _inPoints.Add(edgeP - width);
        _outPoints.Add(edgeP);
      }

      var height = heightAbove + heightBelow;
      CreateTop(height);
      CreateOutFace(height);
      CreateInFace(height);

      // Left and right walls mirror each other, so the same vertex order would face the wrong way
      // on one side, and winding flips by side. The start and end caps use opposite windings so
      // each faces away from the wall.
      var invertTris = (_side == EdgeSide.Right);
      var invertEndTris = (_side == EdgeSide.Left);
      CreateCap(0, height, invertTris);
      CreateCap(_inPoints.Count - 1, height, invertEndTris);

      mesh.SetVertices(_vertices);
      mesh.SetTriangles(_triangles, 0);
      mesh.RecalculateNormals();
    }

    private void Awake()
    {
      mesh = new Mesh();
      mesh.MarkDynamic();
      _inPoints = new List<Vector3>();
      _outPoints = new List<Vector3>();
      _outNormals = new List<Vector3>();
      _vertices = new List<Vector3>();
      _triangles = new List<int>();
    }

    /// <summary>
    /// The top is a strip of inner and outer pairs at full height. Its indices start after any
    /// vertices already added.
    /// </summary>
    private void CreateTop(float height)
    {
      var startIndex = _vertices.Count;
      var length = _inPoints.Count;
      var heightVec = new Vector3(0f, height, 0f);

      for (int i = 0; i < length; i++)
      {
        _vertices.Add(_inPoints[i] + heightVec);
        _vertices.Add(_outPoints[i] + heightVec);
      }

      var invert = (_side == EdgeSide.Right);

      SegmentHelper.CreateStripTriangles(_vertices, _triangles, startIndex, invert);
    }

    private void CreateOutFace(float height)
    {
      bool invert = (_side == EdgeSide.Left);
      CreateFace(_outPoints, height, invert);
    }

    private void CreateInFace(float height)
    {
      bool invert = (_side == EdgeSide.Right);
      CreateFace(_inPoints, height, invert);
    }

    /// <summary>
    /// Each point adds a bottom vertex and a vertex height above it, forming a vertical strip.
    /// </summary>
    private void CreateFace(List<Vector3> points, float height, bool invert)
    {
      var startIndex = _vertices.Count;
      var count = points.Count;

      for (int i = 0; i < count; i++)
      {
        var v0 = points[i];
        var v1 = v0;
        v1.y = v0.y + height;
        _vertices.Add(v0);
        _vertices.Add(v1);
      }


      SegmentHelper.CreateStripTriangles(_vertices, _triangles, startIndex, invert);
    }

    /// <summary>
    /// The four cap vertices (inner and outer, bottom and top) make CreateStripTriangles emit
    /// exactly one quad.
    /// </summary>
    private void CreateCap(int pointsIndex, float height, bool invert)
    {
      var p0 = _inPoints[pointsIndex];
      var p1 = _outPoints[pointsIndex];

      var startIndex = _vertices.Count;
      _vertices.Add(p0);
      _vertices.Add(p1);
      _vertices.Add(p0 + new Vector3(0f, height, 0f));
      _vertices.Add(p1 + new Vector3(0f, height, 0f));

      SegmentHelper.CreateStripTriangles(_vertices, _triangles, startIndex, invert);
    }
  }
}
