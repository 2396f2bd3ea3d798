using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// Floating texts of the battle (damage numbers, item effects), as plain state.
    /// </summary>
    public class LJDemageShower : MonoBehaviour
    {
        public static LJDemageShower Instance { get; private set; }

        public string LastText { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void UseItem(FloatTextAndNumType type, string text, Vector3 pos, float time)
        {
            LastText = text;
        }

        public void DestroyResource()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            Destroy(this);
        }
    }
}
