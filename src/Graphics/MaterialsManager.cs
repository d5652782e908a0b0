/*
 * Copies ColorScheme colors into the _Color property of the assigned materials. The floor, walls
 * and goal hole take the track colors, and the flag and obstacle materials take the player color.
 * ColorScheme.Init must have run first. Reset simply reapplies the colors after a new palette.
 */
using UnityEngine;

namespace Game.Graphics
{
    public class MaterialsManager : MonoBehaviour
    {
        [SerializeField]
        private Material _pathFloorMaterial;
        [SerializeField]
        private Material _pathWallMaterial;
        [SerializeField]
        private Material _goalHoleMaterial;
        [SerializeField]
        private Material _flagMaterial;
        [SerializeField]
        private Material _forceControllerMaterial;
        [SerializeField]
        private Material _obstacleMaterial;

        public void Init()
        {
            Set(_pathFloorMaterial, ColorType.Track);
            Set(_pathWallMaterial, ColorType.TrackWalls);
            Set(_goalHoleMaterial, ColorType.GoalHole);
            Set(_flagMaterial, ColorType.Player);
            Set(_obstacleMaterial, ColorType.Player);
        }

        public void Reset()
        {
            Init();
        }

        private void Set(Material mat, ColorType colorType, bool useUI = false)
        {
            // useUI selects the full-brightness variant, but every call in Init uses the default
            // of false.
            var col = useUI ? ColorScheme.GetColorUI(colorType) : ColorScheme.GetColor(colorType);
            mat.SetColor("_Color", col);
        }
    }
}
