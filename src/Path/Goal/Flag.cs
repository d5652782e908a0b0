/*
 * Waves a flag mesh along z. Awake copies the rest-pose vertices and records their x extent. Each
 * Update rebuilds every vertex from that copy, adds a sine offset that grows from zero at the
 * minimum x to the full _amount at the maximum x, uploads the vertices and recalculates the
 * normals.
 */
using UnityEngine;
using Talnofen.Math;

namespace Game.Path.Goal
{
    public class Flag : MonoBehaviour
    {
        [SerializeField]
        private float _frequency;
        [SerializeField]
        private float _density;
        [SerializeField]
        private float _amount;
        [SerializeField]
        private MeshFilter _placeMeshFilter;

        private Mesh _mesh;
        private Vector3[] _vertices;
        private Vector3[] _iniVertices;
        private float _minX;
        private float _maxX;
        private float _counter;

        private void Awake()
        {
            // Reading .mesh gives this filter its own mesh instance, so these edits do not change
            // the shared mesh asset.
            _mesh = _placeMeshFilter.mesh;
            _mesh.MarkDynamic();
            _vertices = _mesh.vertices;

            _minX = float.MaxValue;
            _maxX = float.MinValue;
            _iniVertices = new Vector3[_vertices.Length];
            for(int i = 0; i < _vertices.Length; i++)
            {
                _iniVertices[i] = _vertices[i];
                var val = _vertices[i].x;
                if (val < _minX) _minX = val;
                if (val > _maxX) _maxX = val;
            }
        }



        private void Update()
        {
            // The counter advances by frequency·π per second. A frequency of 2 therefore moves
            // through one full 2π cycle each second.
            _counter += Time.deltaTime * _frequency * Mathf.PI;
            var numStripVerts = _vertices.Length;
            var diff = 1.0f / (_maxX - _minX);
            for (int i = 0; i < numStripVerts; i++)
            {
                // Each frame starts from the stored rest pose, so the offsets do not build up from
                // frame to frame.
                var v = _iniVertices[i];
                var t = _counter + v.x * _density;
                // With x spanning -1 to 1, a vertex at x 0 gets perc 0.5 and so half the
                // amplitude. The edge at the minimum x stays fixed.
                var perc = (v.x - _minX) * diff;
                var wave = Mathf.Sin(t) * _amount * perc;
                v.z += wave;
                _vertices[i] = v;
            }

            _mesh.vertices = _vertices;
            _mesh.RecalculateNormals();
        }
    }
}
