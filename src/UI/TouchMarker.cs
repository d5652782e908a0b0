/*
 * Pooled marker image placed at a touch position.
 */
using Talnofen.Utils;
using UnityEngine;

namespace Game.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class TouchMarker : PooledBehaviour
    {
        public void Place(Vector3 screenPos)
        {
            trans.position = screenPos;
        }
    }
}
