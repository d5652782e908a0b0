/*
 * Turns a segment's left and right edge points into a flat floor mesh placed relative to this
 * object's transform. CreateMesh clears the reused vertex, normal and triangle lists. It then
 * either stitches the two edges into one strip or, for a goal segment, builds two side strips plus
 * a ring of quads that leaves an open circle of the goal's hole radius. AddTriangles is the shared
 * step that turns consecutive vertex pairs into quads. Awake must run first, since it creates the
 * mesh and the lists.
 */
using System.Collections.Generic;
using Talnofen.Math;
using UnityEngine;

namespace Game.Path
{
    public class FloorMesh : MonoBehaviour
    {
        protected List<Vector3> _vertices;
        protected List<Vector3> _normals;
        protected List<int> _triangles;

        protected Transform _trans;

        public Mesh mesh { get; private set; }

        public virtual void CreateMesh(Segment segment)
        {
            // The lists are reused across calls, so clearing them lets one FloorMesh be rebuilt
            // for another segment without leftovers.
            _vertices.Clear();
            _normals.Clear();
            _triangles.Clear();

            List<Vector3> left = segment.GetEdgePoints(EdgeSide.Left);
            List<Vector3> right = segment.GetEdgePoints(EdgeSide.Right);

            // Segment types not listed here leave the lists empty, so the mesh ends up with no
            // geometry.
            switch(segment.segmentType) {
                case SegmentType.Goal:
                    // Goal segments carry the hole radius that CreateMeshWithHole leaves open.
                    float radius = (segment as Goal.GoalSegment).holeRadius;
                    CreateMeshWithHole(segment.centerPoints, left, right, radius);
                    break;
                case SegmentType.Straight:
                case SegmentType.Corner:
                case SegmentType.Cap:
                    CreateMeshWithoutHoles(left, right);
                    break;
            }
            

            mesh.SetVertices(_vertices);
            mesh.SetTriangles(_triangles, 0);
            mesh.RecalculateNormals();            
        }

        void Awake() {
            mesh = new Mesh();
            // MarkDynamic hints to Unity that this mesh is rewritten often.
            mesh.MarkDynamic();

            _vertices = new List<Vector3>();
            _normals = new List<Vector3>();
            _triangles = new List<int>();

            _trans = this.transform;
        }

        void CreateMeshWithoutHoles(List<Vector3> left, List<Vector3> right)
        {
            // Vertices are stored relative to this transform so the mesh lines up when rendered
            // under it.
            Vector3 position = _trans.position;
            int numPoints = left.Count;

            Vector3 normal = Vector3.up;

            // Left and right points are interleaved, so vertex 2i is left[i] and 2i+1 is right[i];
            // the right list must be at least as long as the left.
            for(int i = 0; i < numPoints; ++i)
            {
                _vertices.Add(left[i] - position);
                _vertices.Add(right[i] - position);

                _normals.Add(normal);
                _normals.Add(normal);
            }

            AddTriangles(0, _vertices.Count);
        }

        void CreateMeshWithHole(List<Vector3> center, List<Vector3> left, List<Vector3> right, float radius)
        {
            CreateHoleMeshSides(center, left, right, radius);
            // The hole center is the midpoint of the first and last center points, made local like
            // the other vertices.
            Vector3 holeCenter = (center[0] + center[center.Count - 1]) * 0.5f - _trans.position;

            CreateHoleCenter(holeCenter, radius);

            for(int i = 0; i < _vertices.Count; ++i) {
                _normals.Add(Vector3.up);
            }
        }

        void CreateHoleMeshSides(List<Vector3> center, List<Vector3> left, List<Vector3> right, float radius)
        {
            int numCenterPoints = center.Count;
            // The side offsets point from the first center point toward its edge points, scaled to
            // the hole radius, and are reused for every center point. The left strip runs from the
            // left edge to center + leftOffset, and the right strip from center + rightOffset to
            // the right edge.
            Vector3 leftOffset = (left[0] - center[0]).normalized * radius;
            Vector3 rightOffset = (right[0] - center[0]).normalized * radius;

            Vector3 position = _trans.position;

            for(int i = 0; i < numCenterPoints; ++i) {
                _vertices.Add(left[i] - position);
                _vertices.Add(center[i] + leftOffset - position);
            }
            // Indices start at 0 because CreateMesh cleared the lists and this strip is the first
            // geometry added; the right strip starts at the vertex count reached after it.
            AddTriangles(0, numCenterPoints * 2);

            int index = _vertices.Count;
            for(int i = 0; i < numCenterPoints; ++i) {
                _vertices.Add(center[i] + rightOffset - position);
                _vertices.Add(right[i] - position);
            }
            AddTriangles(index, numCenterPoints * 2);
        }

        void CreateHoleCenter(Vector3 center, float radius)
        {
            int numVertices = 10;
            Angle angle = Angle.zero;
            // Ten samples with a step of pi/9 sweep the angle from 0 to pi in 20-degree steps.
            Angle step = Angle.pi / (numVertices - 1);

            int index = _vertices.Count;
            for(int i = 0; i < numVertices; ++i)
            {
                float cos = angle.cosine;
                float sin = angle.sine;

                // Each vertex here lies on the circle at (sin, cos)·radius in x and z. It is
                // paired with a vertex on the line x = center.x + radius at the same z, so each
                // quad fills the space between the circle and that line.
                float left_x = center.x + sin * radius;
                float left_y = center.y;
                float left_z = center.z + cos * radius;

                float right_x = center.x + radius;
                float right_y = center.y;
                float right_z = center.z + cos * radius;

                _vertices.Add(new Vector3(left_x, left_y, left_z));
                _vertices.Add(new Vector3(right_x, right_y, right_z));

                angle.Add(step);
            }

            // The second half mirrors x with the same vertex order, which reverses winding, so
            // this half is built inverted to make both halves face the same way.
            AddTriangles(index, numVertices * 2, true);

            angle = Angle.zero;

            index = _vertices.Count;
            for(int i = 0; i < numVertices; ++i)
            {
                float cos = angle.cosine;
                float sin = angle.sine;

                float left_x = center.x - sin * radius;
                float left_y = center.y;
                float left_z = center.z + cos * radius;

                float right_x = center.x - radius;
                float right_y = center.y;
                float right_z = center.z + cos * radius;

                _vertices.Add(new Vector3(left_x, left_y, left_z));
                _vertices.Add(new Vector3(right_x, right_y, right_z));

                angle.Add(step);
            }

            AddTriangles(index, numVertices * 2);
        }

        void AddTriangles(int startIndex, int numVerts, bool inverted = false)
        {
            // Each pass treats two consecutive vertex pairs (v1, v2) and (v3, v4) as a quad and
            // emits two triangles. With 20 vertices, i runs 0 to 16 for 9 quads and 18 triangles;
            // fewer than four vertices emit none.
            for(int i = 0; i < numVerts - 2; i += 2)
            {
                int v1 = i + startIndex;
                int v2 = i + 1 + startIndex;
                int v3 = i + 2 + startIndex;
                int v4 = i + 3 + startIndex;

                // Inverted lists each triangle's vertices in the opposite order, flipping which
                // side faces outward.
                if(inverted) {
                    _triangles.Add(v1);
                    _triangles.Add(v2);
                    _triangles.Add(v3);
                    _triangles.Add(v2);
                    _triangles.Add(v4);
                    _triangles.Add(v3);
                } else {
                    _triangles.Add(v3);
                    _triangles.Add(v2);
                    _triangles.Add(v1);
                    _triangles.Add(v3);
                    _triangles.Add(v4);
                    _triangles.Add(v2);
                }
            }
        }
    }
}
