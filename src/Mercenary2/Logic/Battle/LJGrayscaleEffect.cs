using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Grey screen filter on the battle camera after a lost fight (nothing is rendered here).
    /// </summary>
    public class LJGrayscaleEffect : MonoBehaviour
    {
    }
}
