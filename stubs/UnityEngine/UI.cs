// Stand-ins for the game engine's UI components (UnityEngine.UI). They keep the values the game sets;
// nothing is drawn. A Text's preferred width grows with its text.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 40;
    }

    public class Image : Graphic
    {
        public enum FillMethod { Radial360 }

        [SerializeField] private float _fillAmount = 1f;

        public FillMethod fillMethod;
        public bool fillClockwise = true;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick { get; } = new UnityEvent();

        /// <summary>A click on an active, interactable button invokes onClick.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class Slider : Behaviour
    {
        [SerializeField] private float _value;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp01(value);
        }
    }

    public class Canvas : Behaviour { }

    public static class LayoutUtility
    {
        /// <summary>The width the object's Text needs: about half its font size a character.</summary>
        public static float GetPreferredWidth(RectTransform rect)
        {
            Text text = rect.GetComponent<Text>();
            return text == null ? 0f : text.text.Length * text.fontSize * 0.55f;
        }
    }
}
