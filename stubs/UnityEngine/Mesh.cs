// Stand-ins for the game engine's Mesh, CombineInstance, MeshFilter, MeshRenderer and Material
// (UnityEngine): geometry kept in arrays, with bounds recomputed from the vertices. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];
        private Vector3[] _normals = new Vector3[0];

        /// <summary>Goes up whenever the geometry changes, so colliders know to read it again.</summary>
        internal int version { get; private set; }

        public Color32[] colors32 { get; set; } = new Color32[0];
        public Bounds bounds { get; private set; }
        public int vertexCount => _vertices.Length;

        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set
            {
                _vertices = (Vector3[])value.Clone();
                RecalculateBounds();
                version++;
            }
        }

        public int[] triangles => (int[])_triangles.Clone();

        public void SetVertices(List<Vector3> vertices) => this.vertices = vertices.ToArray();

        /// <summary>
        /// submesh is ignored, so one triangle list is kept for the whole mesh. Unity keeps a list
        /// per submesh and rejects indices past the vertex count.
        /// </summary>
        public void SetTriangles(List<int> triangles, int submesh)
        {
            _triangles = triangles.ToArray();
            version++;
        }

        public void SetNormals(List<Vector3> normals) => _normals = normals.ToArray();

        /// <summary>A hint for the graphics card; there is none here.</summary>
        public void MarkDynamic() { }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _triangles = new int[0];
            _normals = new Vector3[0];
            colors32 = new Color32[0];
            bounds = new Bounds();
            version++;
        }

        /// <summary>Each vertex gets the normalized sum of the normals of the triangles around it.</summary>
        public void RecalculateNormals()
        {
            var normals = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
                Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
            _normals = normals;
        }

        private void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (Vector3 v in _vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        /// <summary>Appends every instance's mesh, moved by its matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            // Starts from the mesh's own geometry, so its old contents stay in front of the
            // instances, while Unity's CombineMeshes replaces what the mesh held. colors32 is not
            // combined here.
            var vertices = new List<Vector3>(_vertices);
            var triangles = new List<int>(_triangles);
            var normals = new List<Vector3>(_normals);
            foreach (CombineInstance instance in combine)
            {
                if (instance.mesh == null) continue;
                int offset = vertices.Count;
                foreach (Vector3 v in instance.mesh._vertices) vertices.Add(instance.transform.MultiplyPoint3x4(v));
                foreach (Vector3 n in instance.mesh._normals) normals.Add(instance.transform.MultiplyVector(n).normalized);
                foreach (int t in instance.mesh._triangles) triangles.Add(t + offset);
            }
            this.vertices = vertices.ToArray();
            _triangles = triangles.ToArray();
            _normals = normals.Count == vertices.Count ? normals.ToArray() : new Vector3[0];
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// A plain field, so reading it gives the assigned mesh itself. Unity's mesh property hands
        /// back the filter's own copy of a shared mesh.
        /// </summary>
        public Mesh mesh;
    }

    public class MeshRenderer : Component { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : Color.white;
    }
}
