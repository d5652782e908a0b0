/*
 * Combines every segment's floor, left wall and right wall into three shared meshes, one per kind.
 * The three result meshes are created once in Awake and reused. CreateMeshes overwrites them and
 * Clear empties them, so objects already holding these references show the new path. One
 * CombineInstance array is rebuilt per call and refilled for each of the three merges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path
{
  public class PathMeshMerger : MonoBehaviour
  {
    private Mesh _floorMesh;
    private Mesh _leftWallMesh;
    private Mesh _rightWallMesh;
    private CombineInstance[] _combineInstances;

    public Mesh floorMesh => _floorMesh;
    public Mesh leftWallMesh => _leftWallMesh;
    public Mesh rightWallMesh => _rightWallMesh;

    public void CreateMeshes(List<Segment> segments)
    {
      // The array is sized to the segment count because CombineMeshes combines every entry in it.
      _combineInstances = new CombineInstance[segments.Count];

      MergeMeshes(MeshType.Floor, segments, _floorMesh);
      MergeMeshes(MeshType.EdgeLeft, segments, _leftWallMesh);
      MergeMeshes(MeshType.EdgeRight, segments, _rightWallMesh);
    }

    public void Clear()
    {
      _floorMesh.Clear();
      _leftWallMesh.Clear();
      _rightWallMesh.Clear();
    }

    private void Awake()
    {
      _floorMesh = new Mesh();
      _floorMesh.MarkDynamic();
      _leftWallMesh = new Mesh();
      _leftWallMesh.MarkDynamic();
      _rightWallMesh = new Mesh();
      _rightWallMesh.MarkDynamic();
    }

    private Mesh GetMesh(Segment seg, MeshType meshType)
    {
      switch (meshType)
      {
        case MeshType.Floor:
          return seg.floorMesh.mesh;
        case MeshType.EdgeLeft:
          return seg.GetWallMesh(EdgeSide.Left).mesh;
        case MeshType.EdgeRight:
          return seg.GetWallMesh(EdgeSide.Right).mesh;
        default:
          return null;
      }
    }

    private void MergeMeshes(MeshType meshType, List<Segment> segments, Mesh result)
    {
      var count = segments.Count;

      for (int i = 0; i < count; i++)
      {
        var segment = segments[i];
        var mesh = GetMesh(segment, meshType);

        _combineInstances[i].mesh = mesh;
        // The segment's local-to-world matrix is baked into the vertices, so the merged mesh holds
        // world-space positions.
        _combineInstances[i].transform = segment.trans.localToWorldMatrix;
      }

      // Clearing first drops the previous path's geometry before the new combine.
      result.Clear();
      result.CombineMeshes(_combineInstances);
    }

    private enum MeshType
    {
      Floor,
      EdgeLeft,
      EdgeRight
    }
  }
}
