/*
 * Connects the merged path meshes and the goal segment's hole meshes to scene mesh filters, and
 * places the flag pole in the hole. The merger must already have built its meshes. The filters
 * share the merger's mesh objects, so a later merge shows up without calling Init again.
 */
using Game.Path.Goal;
using UnityEngine;

namespace Game.Path
{
  public class PathRender : MonoBehaviour
  {
    [SerializeField]
    private MeshFilter _floorFilter;

    [SerializeField]
    private MeshFilter _leftWallFilter;

    [SerializeField]
    private MeshFilter _rightWallFilter;

    [SerializeField]
    private MeshFilter _holeBottomFilter;

    [SerializeField]
    private MeshFilter _holeWallFilter;

    [SerializeField]
    private Transform _holePole;

    public void Init(PathMeshMerger merger, GoalSegment goalSegment)
    {
      _floorFilter.mesh = merger.floorMesh;
      _leftWallFilter.mesh = merger.leftWallMesh;
      _rightWallFilter.mesh = merger.rightWallMesh;

      _holeWallFilter.mesh = goalSegment.holeMesh.wallMesh.mesh;
      // Hole meshes are not merged in world space, so their filters are moved to the goal
      // segment's position.
      _holeWallFilter.transform.position = goalSegment.trans.position;

      _holeBottomFilter.mesh = goalSegment.holeMesh.bottomMesh.mesh;
      _holeBottomFilter.transform.position = goalSegment.trans.position;

      PlacePole(goalSegment);
    }

    private void PlacePole(GoalSegment goalSegment)
    {
      var holeCenter = goalSegment.holeMesh.holeCenter;
      var holeDepth = goalSegment.holeMesh.holeDepth;
      // The pole's y scale is used as its height. With scale 2 and hole depth 0.5, the centre sits
      // 2*0.5-0.5 = 0.5 above the hole centre.
      var poleHeight = _holePole.localScale.y;
      var polePos = holeCenter + new Vector3(0f, (poleHeight * 0.5f) - holeDepth, 0f);
      _holePole.localPosition = polePos;
    }
  }
}
