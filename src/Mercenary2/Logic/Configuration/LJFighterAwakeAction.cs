using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Configuration
{
    /// <summary>
    /// Set on a fighter model that plays an action when it awakes (changes model).
    /// </summary>
    public class LJFighterAwakeAction : MonoBehaviour
    {
        public int AwakeActionId;
    }
}
