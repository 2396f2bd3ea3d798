namespace LJUIDefine
{
    /// <summary>
    /// Life-cycle events a panel sends to its message handlers (its logic); button events are
    /// sent as strings.
    /// </summary>
    public enum PanelBaseMessage
    {
        PanelShow,
        PanelHide,
        /// <summary>
        /// The player tapped outside a panel shown with IsCloseAuto; the logic decides to hide it.
        /// </summary>
        PanelAutoHide,
        PanelDestory,
        /// <summary>
        /// The panel is the top panel again after the one above it was hidden.
        /// </summary>
        PanelSwitchTop,
        /// <summary>
        /// Another panel was shown above this one.
        /// </summary>
        PanelSwitchBack,
    }
}
