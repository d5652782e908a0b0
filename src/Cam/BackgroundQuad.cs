/*
 * Tints a quad with a vertical gradient and scales it to exactly fill the camera's view at its
 * depth. Awake caches the mesh and a color array sized to its vertices. Init then sets the colors
 * and the scale for the given camera.
 */
using UnityEngine;
using Game.Graphics;

namespace Game.Cam
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class BackgroundQuad : MonoBehaviour
    {
        [SerializeField] float _darkenAmount;

        private Color32[] _colors;
        private Mesh _mesh;
        private Transform _trans;

        public void Init(Camera cam)
        {
            Color topColor = ColorScheme.GetColor(ColorType.Background);
            Color botColor = Color.Lerp(topColor, Color.black, _darkenAmount);

            // Expects at least four vertices, with indices 1 and 3 on the top edge and 0 and 2 on
            // the bottom.
            _colors[1] = _colors[3] = topColor;
            _colors[0] = _colors[2] = botColor;

            _mesh.colors32 = _colors;

            float dist = Mathf.Abs(_trans.localPosition.z);
            // The visible height at distance d is 2·d·tan(fov/2). For example, a 60° fov at 10
            // units gives about 11.5, and the width is that height times the aspect.
            float height = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad * 0.5f) * dist * 2f;
            transform.localScale = new Vector3(height * cam.aspect, height, 1f);
        }

        private void Awake()
        {
            _mesh = GetComponent<MeshFilter>().mesh;
            _colors = new Color32[_mesh.vertexCount];
            _trans = transform;
        }
    }
}
