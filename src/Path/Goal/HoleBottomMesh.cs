/*
 * Hole part whose only geometry is the flat bottom disc. The shared CreateBottomFace builds it,
 * lowered by the depth.
 */
using Talnofen.Math;
using UnityEngine;

namespace Game.Path.Goal
{
    public class HoleBottomMesh : HolePartMesh
    {
        protected override void CreateGeometry(Vector3 center, float radius, float depth, int numSegments)
        {
            CreateBottomFace(center, radius, depth, numSegments);
        }
    }
}
