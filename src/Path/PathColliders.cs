/*
 * Hooks the built path into physics. Floor and wall colliders take the merged meshes from a
 * PathMeshMerger, and the two hole colliders take the goal's hole wall and bottom meshes. Init
 * must therefore run after those meshes have been built.
 */
using Game.Path.Goal;
using UnityEngine;

namespace Game.Path
{
    public class PathColliders : MonoBehaviour
    {
        [SerializeField]
        MeshCollider _floorCollider = default;

        [SerializeField]
        MeshCollider _leftWallCollider = default;

        [SerializeField]
        MeshCollider _rightWallCollider = default;

        [SerializeField]
        MeshCollider _holeWallCollider = default;

        [SerializeField]
        MeshCollider _holeBottomCollider = default;

        [SerializeField]
        GoalSensor _goalSensor = default;

        /// <summary>
        /// Exposes the sensor attached at the goal.
        /// </summary>
        public GoalSensor goalSensor { get { return _goalSensor; } }

        public void Init(PathMeshMerger merger, GoalSegment goalSegment) {
            _floorCollider.sharedMesh = merger.floorMesh;
            _leftWallCollider.sharedMesh = merger.leftWallMesh;
            _rightWallCollider.sharedMesh = merger.rightWallMesh;

            _holeWallCollider.sharedMesh = goalSegment.holeMesh.wallMesh.mesh;
            // The hole colliders are moved to the goal segment's position so their meshes line up
            // with where the goal sits on the path.
            _holeWallCollider.transform.position = goalSegment.trans.position;

            _holeBottomCollider.sharedMesh = goalSegment.holeMesh.bottomMesh.mesh;
            _holeBottomCollider.transform.position = goalSegment.trans.position;
        }
    }
}
