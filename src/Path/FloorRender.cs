/*
 * Shows a mesh by handing it to the MeshFilter cached in Awake, so Init has to run after Awake.
 */
using UnityEngine;

namespace Game.Path
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class FloorRender : MonoBehaviour
    {
        MeshFilter _filter;

        public void Init(Mesh mesh) {
            _filter.mesh = mesh;
        }

        void Awake() {
            _filter = GetComponent<MeshFilter>();
        }
    }
}
