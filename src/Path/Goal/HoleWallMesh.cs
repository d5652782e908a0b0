/*
 * Hole part whose only geometry is the cylindrical wall, which runs from the rim down by the
 * depth. The shared CreateSideWall builds it.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Goal
{
    public class HoleWallMesh : HolePartMesh
    {
        protected override void CreateGeometry(Vector3 center, float radius, float depth, int numSegments)
        {
            CreateSideWall(center, radius, depth, numSegments);
        }
    }
}
