/*
 * Pool of TouchMarker behaviours that TouchMarkerManager takes markers from and returns them to.
 */
using Talnofen.Utils;

namespace Game.UI
{
    public class TouchMarkerPool : BehaviourPool<TouchMarker>
    {

    }
}
