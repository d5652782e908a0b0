/*
 * Puts a given mesh into the sibling MeshFilter, which is fetched in Awake, so Init must come
 * after Awake. The serialized side is exposed for lookup.
 */
using UnityEngine;

namespace Game.Path
{
  [RequireComponent(typeof(MeshRenderer))]
  [RequireComponent(typeof(MeshFilter))]
  public class WallRender : MonoBehaviour
  {
    [SerializeField]
    private EdgeSide _side;

    private MeshFilter _filter;

    public EdgeSide edgeSide => _side;

    public void Init(Mesh mesh)
    {
      _filter.mesh = mesh;
    }

    private void Awake()
    {
      _filter = GetComponent<MeshFilter>();
    }
  }
}
