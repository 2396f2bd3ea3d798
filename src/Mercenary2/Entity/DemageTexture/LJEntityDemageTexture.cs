using UnityEngine;

namespace Cymevel.Mercenary2.Entity.DemageTexture
{
    /// <summary>
    /// A texture used on fighters (blood bar layers, hit materials), loaded by resource id.
    /// </summary>
    public class LJEntityDemageTexture
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The texture is ready before the handler runs; async is accepted for the callers' sake.
        /// </summary>
        public void Load(int resId, EntityLoadedHandler handler, bool async = true)
        {
            texture = Resources.Load(resId.ToString(), typeof(Texture2D)) as Texture2D;
            if (handler != null)
            {
                handler();
            }
        }

        public void Unload()
        {
            texture = null;
        }
    }
}
