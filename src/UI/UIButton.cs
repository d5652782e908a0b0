/*
 * Wraps a Unity Button so clicks are re-raised as a UIButtonEvent carrying this button, and shifts
 * the button image while pressed. Awake caches the Button, forwards its click and records the
 * image's resting position for the press offset.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI
{
   

    /// <summary> Wrapper for our UI buttons. Delegates onClick event and button move </summary>
    [RequireComponent(typeof(Button))]
    public class UIButton : UIItem, IPointerDownHandler, IPointerUpHandler
    {
        // Properties -------------------------
        public UIButtonEvent onClick { get; private set; }
        public bool interactable
        {
            get
            {
                return _button.interactable;
            }
            set
            {
                _button.interactable = value;
            }
        }
        public Color color
        {
            get { return _image.color; }
            set { _image.color = value; }
        }

        // Unity LifeCycle --------------------
        protected override void Awake()
        {
            base.Awake();

            _button = GetComponent<Button>();

            // The Unity click is forwarded so listeners get the sending UIButton.
            _button.onClick.AddListener(OnButtonClick);

            // Created in Awake, so subscribers must attach after this object wakes.
            onClick = new UIButtonEvent();

            //Button pressed moves
            if (_image != null)
            {
                // The image is optional; without one, press movement is skipped.
                _imageTrans = _image.GetComponent<RectTransform>();
                // The resting position is recorded once, and both pointer handlers offset from it.
                _defaultImagePos = _imageTrans.localPosition;
            }
        }

        // Private functions ------------------
        private void OnButtonClick()
        {
            onClick.Invoke(this);
        }

        // Public functions ------------------
        public void OnPointerDown(PointerEventData eventData)
        {            
            // Disabled buttons do not move when pressed.
            if (_button.interactable && _imageTrans != null)
            {
                _imageTrans.localPosition = _defaultImagePos + _pressOffset;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_button.interactable && _imageTrans != null)
            {
                _imageTrans.localPosition = _defaultImagePos;
            }
        }

        // Unity Editor Fields
        [SerializeField]
        private UnityEngine.UI.Image _image = null;

        [SerializeField]
        private Vector3 _pressOffset = new Vector3(0.0f, -15.0f, 0.0f);
        
        // Private fields ------------------       
        private Button _button;
        private RectTransform _imageTrans;
        private Vector3 _defaultImagePos;
    }
}
