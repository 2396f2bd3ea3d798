using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show
{
    /// <summary>
    /// A cloud over a locked part of the expedition map; the gradient behind it follows its place.
    /// </summary>
    public class UICloudHolder : MonoBehaviour
    {
    }
}
