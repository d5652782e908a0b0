// Stand-ins for the game engine's event system (UnityEngine.EventSystems). Nothing is drawn, so no
// pointer is ever over a UI object; buttons are pressed through Button.OnPointerClick.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        private void Awake()
        {
            current = this;
        }

        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
