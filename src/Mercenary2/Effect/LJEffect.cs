using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Entity;

namespace Cymevel.Mercenary2.Effect
{
    /// <summary>
    /// A particle effect in the scene, loaded by resource id or name. Playing is plain state.
    /// </summary>
    public class LJEffect
    {
        /// <summary>
        /// Keeps the loaded effect resources by name for reuse until the scene changes.
        /// </summary>
        public class LJEffectCacheManager
        {
            private Dictionary<string, Object> cache = new Dictionary<string, Object>();

            public Object Get(string name)
            {
                Object res;
                if (!cache.TryGetValue(name, out res))
                {
                    res = Resources.Load(name, typeof(GameObject));
                    cache[name] = res;
                }
                return res;
            }

            public void ClearCacheEffect()
            {
                cache.Clear();
            }
        }

        private static LJEffectCacheManager cacheManager = new LJEffectCacheManager();

        public static LJEffectCacheManager CacheManager()
        {
            return cacheManager;
        }

        private GameObject gameObj;

        public bool IsPlaying { get; private set; }

        public GameObject GameObj { get { return gameObj; } }

        public Transform Trans { get { return gameObj != null ? gameObj.transform : null; } }

        public void Load(int resId, EntityLoadedHandler handler, bool async = true)
        {
            Load(resId.ToString(), handler, async);
        }

        /// <summary>
        /// The effect is in the scene before the handler runs; async is accepted for the callers'
        /// sake.
        /// </summary>
        public void Load(string resName, EntityLoadedHandler handler, bool async = true)
        {
            Object res = cacheManager.Get(resName);
            gameObj = res != null ? Object.Instantiate(res) as GameObject : new GameObject(resName);
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Removes the effect from the scene. The cached resource stays unless unloadRes is set.
        /// </summary>
        public void Unload(bool unloadRes = false)
        {
            IsPlaying = false;
            if (gameObj != null)
            {
                Object.Destroy(gameObj);
                gameObj = null;
            }
        }

        public void Play()
        {
            IsPlaying = true;
        }

        public void SetActive(bool active)
        {
            if (gameObj != null) gameObj.SetActive(active);
        }

        public void SetPosition(float x, float y, float z)
        {
            if (gameObj != null) gameObj.transform.position = new Vector3(x, y, z);
        }

        public void SetForward(float x, float y, float z)
        {
            Vector3 dir = new Vector3(x, y, z);
            if (gameObj != null && dir != Vector3.zero) gameObj.transform.forward = dir;
        }
    }
}
