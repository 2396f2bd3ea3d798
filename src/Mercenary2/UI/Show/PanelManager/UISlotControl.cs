using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.PanelManager
{
    /// <summary>
    /// Marks the slot panel (depth 210) under the UI root: the layer that holds objects
    /// dragged or floated above the screens.
    /// </summary>
    public class UISlotControl : MonoBehaviour
    {
    }
}
