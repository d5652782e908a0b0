using UnityEngine;

namespace Game.UI
{
    [RequireComponent(typeof(UIMoveAnimation))]
    /// <summary> Basic behaviour that knows how to move the UI elements </summary>
    public abstract class UIItem : MonoBehaviour
    {
        // Properties --------------------------
        public UIMoveAnimation moveAnimation
        {
            get
            {
                if (_moveAnimation == null)
                {
                    _moveAnimation = GetComponent<UIMoveAnimation>();
                }
                return _moveAnimation;
            }
            private set { _moveAnimation = value; }
        }

        // Unity LifeCycle ----------------------
        protected virtual void Awake()
        {
            moveAnimation = GetComponent<UIMoveAnimation>();
        }               

        // Private fields -----------------------
        private UIMoveAnimation _moveAnimation;
    }
}
