// Stand-ins for the game engine's Camera, Light, LineRenderer, SpriteRenderer and Gizmos
// (UnityEngine). They keep the values the game sets; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 9f / 16f;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        public float widthMultiplier = 1f;
        private Vector3[] _positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => _positions = (Vector3[])positions.Clone();
        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
