/*
 * Unity event that passes the clicked UIButton, so one handler can serve several buttons.
 */
using UnityEngine.Events;

namespace Game.UI
{
    

    public class UIButtonEvent : UnityEvent<UIButton>
    {

    }
}
