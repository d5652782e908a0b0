/*
 * Base menu that opens and closes by telling each listed item's move animation to slide in or out,
 * animated or immediate, and fades an optional rect alongside. Subclasses override these and call
 * the base to add their own state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.UI
{
    /// <summary> 
    /// Basic UIMenu behaviour. Takes care of Open/Close UIMenu functions 
    /// and also optional fadeRect
    /// </summary>
    public abstract class UIMenu : MonoBehaviour
    {
        // Public functions ---------------------------
        public virtual void OpenImmediate()
        {
            int numItems = _items.Count;
            for (int i = 0; i < numItems; i++)
            {
                // All items start together; each one's duration and direction come from its own
                // UIMoveAnimation.
                _items[i].moveAnimation.OpenImmediate();
            }

            // A fade rect is optional; without one only the items move.
            if (_fadeRect != null)
            {
                _fadeRect.FadeInImmediate();
            }
        }

        public virtual void Open()
        {
            int numItems = _items.Count;
            for (int i = 0; i < numItems; i++)
            {
                _items[i].moveAnimation.Open();
            }

            if (_fadeRect != null)
            {
                _fadeRect.FadeIn();
            }            
        }

        public virtual void CloseImmediate()
        {
            int numItems = _items.Count;
            for (int i = 0; i < numItems; i++)
            {
                _items[i].moveAnimation.CloseImmediate();
            }

            if (_fadeRect != null)
            {
                _fadeRect.FadeOutImmediate();
            }
        }

        public virtual void Close()
        {
            int numItems = _items.Count;
            for (int i = 0; i < numItems; i++)
            {
                _items[i].moveAnimation.Close();
            }

            if (_fadeRect != null)
            {
                _fadeRect.FadeOut();
            }
        }

        // Private fields -----------------------------
        [Header("Optional Fade Rect")]
        [SerializeField]
        private FadeRect _fadeRect;

        /// <summary>
        /// The inspector list decides which items animate; items missing from it stay put.
        /// </summary>
        [Header("Items to animate")]
        [SerializeField]
        private List<UIItem> _items;
    }
}
