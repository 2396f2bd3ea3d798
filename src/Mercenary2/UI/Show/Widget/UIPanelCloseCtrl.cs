using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// Closes a panel when the player taps outside its area: a tap that reaches the panel's
    /// full-screen catcher (the host sends "OnClick" to it) calls the close handler. Disabled,
    /// it lets taps through.
    /// </summary>
    public class UIPanelCloseCtrl : MonoBehaviour
    {
        public Vector2 size;
        public LJUIEventWidget.MessageListener onClose;

        public void OnClick()
        {
            if (enabled && onClose != null)
            {
                onClose(this);
            }
        }
    }
}
