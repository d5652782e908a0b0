using UnityEngine;

namespace Game.UI
{
    [RequireComponent(typeof(UIMoveAnimation))]
    /// <summary> Basic behaviour that knows how to move the UI elements </summary>
    public abstract class UIItem : MonoBehaviour
    {
        // Properties --------------------------
        public UIMoveAnimation moveAnimation { get; private set; }

        // Unity LifeCycle ----------------------
        protected virtual void Awake()
        {
            moveAnimation = GetComponent<UIMoveAnimation>();
        }               
    }
}
