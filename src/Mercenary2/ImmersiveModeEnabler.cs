using UnityEngine;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Hides the Android system bars. There are none on this host, so it does nothing.
    /// </summary>
    public class ImmersiveModeEnabler : MonoBehaviour
    {
    }
}
