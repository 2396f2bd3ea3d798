using UnityEngine;

namespace Cymevel.Mercenary2.Entity.Config
{
    /// <summary>
    /// Text of one config resource, loaded through LJResManager: the resource index (Resources/
    /// CResource) maps the id to a text file under Resources, read at once; the game config (id 0)
    /// comes from the game URL, so its handler runs on a later frame.
    /// </summary>
    public class LJEntityConfig
    {
        private string text = null;

        /// <summary>
        /// async is accepted for the callers' sake. An unknown id, a missing file or a call before
        /// LJGame has its resource manager leaves the text null; the handler runs either way.
        /// </summary>
        public void Load(int resId, EntityLoadedHandler handler, bool async)
        {
            if (LJGame.Instance.ResMgr() == null)
            {
                Debug.LogWarning("LJEntityConfig: resources not ready for resource " + resId);
                if (handler != null)
                {
                    handler();
                }
                return;
            }

            LJGame.Instance.ResMgr().LoadText(resId, delegate(string loaded)
            {
                text = loaded;
                if (text == null)
                {
                    Debug.LogWarning("LJEntityConfig: no text for resource " + resId);
                }

                if (handler != null)
                {
                    handler();
                }
            });
        }

        public string GetText()
        {
            return text;
        }

        public void Unload()
        {
            text = null;
        }
    }
}
