using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.PanelManager
{
    /// <summary>
    /// The input-blocking overlay (LJMsgUIDisable): while active, taps reach only the panels
    /// drawn above it. In black mode the overlay also darkens the screen.
    /// </summary>
    public class UIDisablePanlCtrl : MonoBehaviour
    {
        public bool IsBlackMode { get; set; }

        public void Active(bool enable)
        {
            LJUIPanelManager.InputDisabled = enable;
            gameObject.SetActive(enable);
        }
    }
}
