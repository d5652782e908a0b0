/*
 * Builds the goal hole from a bottom disc and a surrounding wall. Both meshes get the same center,
 * radius, depth and segment count. The hole center is recorded in world space for other code to
 * read.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Goal
{
    public class GoalHoleMesh : MonoBehaviour
    {
        [SerializeField]
        private float _depth;
        [SerializeField]
        private int _numSegments;
        [SerializeField]
        private HoleBottomMesh _bottomMesh;
        [SerializeField]
        private HoleWallMesh _wallMesh;

        public float holeDepth { get { return _depth; } }
        public Vector3 holeCenter { get; private set; }
        public HoleBottomMesh bottomMesh { get { return _bottomMesh; } }
        public HoleWallMesh wallMesh { get { return _wallMesh; } }

        public void Create(Vector3 center, float radius)
        {
            // The center passed in is relative to this object's position, so adding
            // transform.position gives the world-space point.
            holeCenter = center + transform.position;

            _bottomMesh.Create(center, radius, _depth, _numSegments);
            _wallMesh.Create(center, radius, _depth, _numSegments);
        }
    }
}
