using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Resource.Internal;

namespace Cymevel.Mercenary2.Resource.Manager
{
    /// <summary>
    /// Finds and loads resources by id. The resource index (Resources/CResource, column Path) maps
    /// an id to a path under Resources; an id the index does not list is loaded by its number as
    /// the name. The game config (id 0) is fetched from the game URL (LJResGameUrl.Url).
    /// Loaded objects are cached by id until the cache is cleared.
    /// </summary>
    public class LJResManager : IMsgHandler
    {
        private const string ResIndexPath = "CResource";

        private LJResInfo resInfo = null;
        private Dictionary<int, LJResObject> cache = new Dictionary<int, LJResObject>();

        public bool Initialize()
        {
            resInfo = new LJResInfo();
            TextAsset index = Resources.Load<TextAsset>(ResIndexPath);
            if (index != null)
            {
                resInfo.Load(index.text);
            }
            else
            {
                Debug.LogWarning("LJResManager: no resource index at Resources/" + ResIndexPath);
            }
            return true;
        }

        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            if (arg is LJMsgClearCache)
            {
                ClearCache();
            }
            else if (arg is LJMsgResLoad)
            {
                LJMsgResLoad load = (LJMsgResLoad)arg;
                Load(load.Id, load.Handler);
                if (!load.bNeedCache)
                {
                    cache.Remove(load.Id);
                }
            }
        }

        public void Update()
        {
        }

        /// <summary>
        /// Path of a resource under Resources, without extension.
        /// </summary>
        public string GetResPath(int resId)
        {
            LJResTab tab;
            if (resInfo != null && resInfo.GetResTabs().TryGetValue(resId, out tab) && !string.IsNullOrEmpty(tab.Path))
            {
                return tab.Path;
            }
            return resId.ToString();
        }

        /// <summary>
        /// Name of a resource: the last part of its path.
        /// </summary>
        public string GetResNameById(int resId)
        {
            string path = GetResPath(resId);
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        /// <summary>
        /// Loads a resource object (prefab, texture, sound, ...) and hands it to the handler with
        /// its name; a cached object is handed over at once.
        /// </summary>
        public LJResObject Load(int resId, ResLoadedHandler handler)
        {
            LJResObject resObj;
            if (!cache.TryGetValue(resId, out resObj) || resObj.GetObj() == null)
            {
                resObj = new LJResObject(resId, Resources.Load(GetResPath(resId)));
                cache[resId] = resObj;
            }
            resObj.Reffer();
            if (handler != null)
            {
                handler(resObj.GetObj(), GetResNameById(resId));
            }
            return resObj;
        }

        /// <summary>
        /// Loads a text resource. The game config comes from the game URL over WWW, so its handler
        /// runs on a later frame; other texts come from Resources at once. A failure gives null.
        /// </summary>
        public void LoadText(int resId, Action<string> handler)
        {
            if (resId == LJResGlobal.IdResGameConfig)
            {
                LJCoroutiner.StartCoroutine(LoadTextFromUrl(LJResGameUrl.Url, handler));
                return;
            }
            TextAsset asset = Resources.Load<TextAsset>(GetResPath(resId));
            handler(asset != null ? asset.text : null);
        }

        private IEnumerator LoadTextFromUrl(string url, Action<string> handler)
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("LJResManager: " + url + ": " + www.error);
                handler(null);
                yield break;
            }
            handler(www.text);
        }

        private void ClearCache()
        {
            cache.Clear();
        }

        /// <summary>
        /// Asset bundles are not used here: resources come from Resources, so there is nothing to
        /// release beyond the cache.
        /// </summary>
        public void ReleaseAB()
        {
            ClearCache();
        }
    }
}
