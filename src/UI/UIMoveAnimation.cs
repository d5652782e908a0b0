/*
 * Slides a RectTransform between its opened position, the world position it had when first
 * captured, and a closed position offset along a chosen direction. Open and Close start an
 * animation ticked by Update, while the Immediate versions jump straight there. A close
 * deactivates the GameObject when its animation finishes, and an open reactivates it first.
 */
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Direction the item moves toward when it closes.
    /// </summary>
    public enum UIMoveDirectionType
    {
        Down, Up, Left, Right
    }

    [RequireComponent(typeof(RectTransform))]
    public class UIMoveAnimation : MonoBehaviour
    {
        // Public fields ----------------------------
        public float offset = 1000.0f;        
        public float duration = 0.5f;
        public UIMoveDirectionType directionType = UIMoveDirectionType.Down;
        
        // Private auxiliar properties ---------------
        private Vector3 _closedPos
        {
            get
            {
                Vector3 closedPos = Vector3.zero;
                switch (directionType)
                {
                    case UIMoveDirectionType.Down:
                        {
                            closedPos.y = -offset;
                            break;
                        }
                    case UIMoveDirectionType.Up:
                        {
                            closedPos.y = offset;
                            break;
                        }
                    case UIMoveDirectionType.Left:
                        {
                            closedPos.x = -offset;
                            break;
                        }
                    case UIMoveDirectionType.Right:
                        {
                            closedPos.x = offset;
                            break;
                        }
                }
                // Closed sits offset away from opened: Down with offset 1000 from (0, 500) gives
                // (0, -500).
                return _openedPos + closedPos;
            }
        }

        // Public functions -------------------------
        public void OpenImmediate()
        {
            // Awake does not run on an object that starts inactive, so the open position is
            // captured here on first use.
            if (!_initedOpenPos)
            {
                _trans = GetComponent<RectTransform>();
                _openedPos = _trans.position;
                _initedOpenPos = true;
            }

            _trans.position = _openedPos;
            _progress = 1.0f;
            // Activated after placing so the item never shows at its old position.
            gameObject.SetActive(true);
            _closing = false;
        }

        public void Open()
        {
            if (!_initedOpenPos)
            {
                _trans = GetComponent<RectTransform>();
                _openedPos = _trans.position;
                _initedOpenPos = true;
            }

            // Activating first lets Update run the slide-in.
            gameObject.SetActive(true);
            _closing = false;
            BeginAnim(_openedPos);
        }

        public void CloseImmediate()
        {
            if (!_initedOpenPos)
            {
                _trans = GetComponent<RectTransform>();
                _openedPos = _trans.position;
                _initedOpenPos = true;
            }

            _trans.position = _closedPos;
            _progress = 0.0f;
            // Deactivates at once, and clearing _closing stops a running close from deactivating
            // again later.
            gameObject.SetActive(false);
            _closing = false;
        }

        public void Close()
        {
            if (!_initedOpenPos)
            {
                _trans = GetComponent<RectTransform>();
                _openedPos = _trans.position;
                _initedOpenPos = true;
            }

            BeginAnim(_closedPos);
            // Update deactivates the object once this close animation completes.
            _closing = true;
        }

        // Unity LifeCycle --------------------------
        private void Awake()
        {
            _trans = GetComponent<RectTransform>();
            _openedPos = _trans.position;
            // Progress 1 means idle, so Update does nothing until an animation starts.
            _progress = 1.0f;
        }

        private void Update()
        {
            if (_progress < 1.0f)
            {
                // Scaled time, so a duration of 0.5 takes about half a second and stops while
                // timescale is zero.
                _progress += Time.deltaTime * _progressMult;
                if (_progress > 1.0f)
                {
                    _progress = 1.0f;
                    if (_closing)
                    {
                        _closing = false;
                        gameObject.SetActive(false);
                    }
                }
                // Lerping from the current position with a rising factor eases out and lands
                // exactly on the target when progress hits 1.
                _trans.position = Vector3.Lerp(_trans.position, _targetPos, _progress);
            }
        }

        // Private functions ------------------------
        private void BeginAnim(Vector3 target)
        {
            _progress = 0.0f;
            // The rate per second is the inverse of duration; 0.5 gives 2.
            _progressMult = 1.0f / duration;
            _targetPos = target;
        }       
        
        // Private fields ---------------------------
        private RectTransform _trans;
        
        private Vector3 _openedPos;
        private Vector3 _targetPos;
        private float _progress;
        private float _progressMult;
        private bool _closing;
        private bool _initedOpenPos;
    }
}
