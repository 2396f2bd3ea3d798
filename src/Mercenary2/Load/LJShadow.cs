using UnityEngine;
using Cymevel.Mercenary2.Entity;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// The blob shadow under the battle's characters: one shadow model, kept under the battle.
    /// </summary>
    public class LJShadow
    {
        private GameObject shadow;

        public void Load(int resId, EntityLoadedHandler handler)
        {
            shadow = new GameObject("Shadow" + resId);
            if (handler != null)
            {
                handler();
            }
        }

        public void Update()
        {
        }

        public void Unload()
        {
            if (shadow != null)
            {
                Object.Destroy(shadow);
                shadow = null;
            }
        }
    }
}
