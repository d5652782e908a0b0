/*
 * Base for procedural hole pieces. Awake creates an empty dynamic mesh and the vertex, normal and
 * triangle lists. Create lets the subclass append its geometry, then Apply uploads the lists to
 * the mesh. CreateBottomFace builds an upward-facing disc lowered by depth, and CreateSideWall
 * builds a ring wall with inward normals. The lists are only created in Awake, so each further
 * Create call appends to the geometry already there.
 */
using Talnofen.Math;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Path.Goal
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshCollider))]
    public abstract class HolePartMesh : MonoBehaviour
    {
        private List<Vector3> _vertices;
        private List<Vector3> _normals;
        private List<int> _triangles;

        private Mesh _mesh;

        public Mesh mesh { get { return _mesh; } }

        public virtual void Create(Vector3 center, float radius, float depth, int numSegments)
        {
            CreateGeometry(center, radius, depth, numSegments);
            Apply();
        }

        protected abstract void CreateGeometry(Vector3 center, float radius, float depth, int numSegments);

        protected virtual void Awake()
        {
            _mesh = new Mesh();
            _mesh.MarkDynamic();
            _vertices = new List<Vector3>();
            _normals = new List<Vector3>();
            _triangles = new List<int>();
        }

        protected void Apply()
        {
            _mesh.SetVertices(_vertices);
            _mesh.SetNormals(_normals);
            _mesh.SetTriangles(_triangles, 0);
        }

        protected void CreateBottomFace(Vector3 center, float radius, float depth, int numVerts)
        {
            var a = Angle.zero;
            // numVerts points span the circle with numVerts - 1 steps, so the first and last
            // points coincide and close the ring. For example, 33 points give 32 steps of 11.25°.
            var step = Angle.fullCircle / (numVerts - 1);

            // center is a copy of the argument, so lowering it here affects only this call.
            center.y -= depth;

            var startIndex = _vertices.Count;
            for (int i = 0; i < numVerts; i++)
            {
                var vert = new Vector3(a.cosine * radius, 0.0f, a.sine * radius) + center;
                _vertices.Add(vert);
                _normals.Add(Vector3.up);
                a.Add(step);
            }
            // The center vertex goes last, after the ring, so centerIndex is Count - 1.
            _vertices.Add(center);
            _normals.Add(Vector3.up);

            var centerIndex = _vertices.Count - 1;

            // The loop bound stops before pairing the last ring vertex with the center. With
            // startIndex 0 and 5 ring points, Count is 6, vertA runs from 0 to 3, and this makes
            // four fan triangles. The order vertB, vertA, center sets which side faces out.
            for (int vertA = startIndex; vertA < _vertices.Count - 2; vertA++)
            {
                var vertB = vertA + 1;

                _triangles.Add(vertB);
                _triangles.Add(vertA);
                _triangles.Add(centerIndex);
            }
        }

        protected void CreateSideWall(Vector3 center, float radius, float depth, int numVerts)
        {
            var a = Angle.zero;
            var step = Angle.fullCircle / (numVerts - 1);

            // Each angle adds a top vertex and a bottom vertex, interleaved, so ring point i sits
            // at startIndex + 2i and startIndex + 2i + 1. CreateStripTriangles is given the list,
            // startIndex and false and builds the wall triangles from that layout.
            var startIndex = _vertices.Count;
            for (int i = 0; i < numVerts; i++)
            {
                var cos = a.cosine;
                var sin = a.sine;
                var x = cos * radius + center.x;
                var y0 = center.y;
                var z = sin * radius + center.z;

                var v0 = new Vector3(x, y0, z);
                var v1 = new Vector3(x, y0 - depth, z);

                _vertices.Add(v0);
                _vertices.Add(v1);

                // The normals point toward the hole's axis, so the wall is lit as seen from inside
                // the hole.
                var normal = new Vector3(-cos, 0.0f, -sin);
                _normals.Add(normal);
                _normals.Add(normal);

                a.Add(step);
            }

            SegmentHelper.CreateStripTriangles(_vertices, _triangles, startIndex, false);
        }
    }
}
