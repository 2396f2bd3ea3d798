/*
 * Loads and plays sounds through LJEntitySound, with one sound per LJSound instance, loaded by
 * resource id. Once loaded, the entity is registered in the static entitySounds table by ResId.
 * That table lets PlaySound and GetSound find it by id and lets SoundOn pause or resume every
 * registered sound. A separate static string-keyed cache holds LJResObject references and releases
 * them with UnReffer on removal. The first Play call copies the voice toggle from player settings
 * into SoundOn.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Entity.Sound;
using Cymevel.Mercenary2.Resource.Internal;
using UnityEngine;
namespace Cymevel.Mercenary2.Sound
{
    public class LJSound
    {
        static public LJSound ljSound = null;
        protected static Dictionary<string, LJResObject> loadedObjects = new Dictionary<string, LJResObject>();
        static Dictionary<int, LJEntitySound> entitySounds = new Dictionary<int, LJEntitySound>();
        protected LJEntitySound entity;
        SoundLoadedHandler loadedHandler;
        private static bool _soundOn = true;

        public LJSound() { }

        /// <summary>
        /// Returns ljSound when it is set; while it is null, each call returns a new instance that
        /// is not stored.
        /// </summary>
        public static LJSound CacheManager()
        {
            if (ljSound == null)
            {
                return new LJSound();
            }
            return ljSound;
        }

        public bool IsCache { get; set; }

        private bool IsLoaded { get; set; }

        private static GameObject CacheParentObj { get; set; }

        public bool IsBackMusic
        {
            get
            {
                if (entity != null)
                {
                    return entity.IsBackMusic;
                }
                return false;
            }
            set
            {
                if (entity != null)
                {
                    entity.IsBackMusic = value;
                }
            }
        }

        static bool IsSetPlayerSetting = false;

        public static bool SoundOn
        {
            get { return _soundOn; }
            // Setting the value also pauses or resumes every registered entity, even if the value
            // is unchanged.
            set
            {
                _soundOn = value;
                if (_soundOn)
                {
                    foreach (var v in entitySounds)
                    {
                        v.Value.ReSume();
                    }
                }
                else
                {
                    foreach (var v in entitySounds)
                    {
                        v.Value.Pause();
                    }
                }
            }
        }

        public  void Load(int resId, SoundLoadedHandler loadedHandler)
        {
            this.loadedHandler = loadedHandler;
            entity = new LJEntitySound();
            entity.ResId = resId;
            entity.Load(resId, OnEntityLoaded, false);
        }

        public void Load(string path, SoundLoadedHandler loadedHandler)
        {
            // The path must be integer text, such as "1203" for id 1203; anything else makes
            // int.Parse throw.
            this.Load(int.Parse(path), loadedHandler);
        }

        void OnEntityLoaded()
        {
            // The entity is null if Unload ran before loading finished, in which case the result
            // is dropped.
            if (entity == null)
            {
                return;
            }
            if (PrepareSound())
            {
                IsLoaded = true;
                // The first entity loaded for a resource id stays registered; a later one with the
                // same id is not added.
                if (!entitySounds.ContainsKey(entity.ResId))
                {
                    entitySounds[entity.ResId] = entity;
                }
                if (loadedHandler != null)
                {
                    // The handler is cleared after it runs, so it fires at most once per Load.
                    loadedHandler();
                    loadedHandler = null;
                }
            }
        }
        ///<summary>
        /// 返回True 声音数据准备好。
        ///</summary>
        protected bool PrepareSound()
        {
            return true;
        }

        public bool Update()
        {
            if (!IsLoaded || entity == null)
            {
                return false;
            }
            // Returns true only after loading, once the sound is no longer playing, so true means
            // playback has ended.
            return entity.IsPlaying() == false;
        }
        
        public void Unload(bool bRemoveCache = false)
        {

            DestroySound();
            if (entity != null)
            {
                LJEntitySound e = null;
                // Removes the registry entry for this entity's resource id before unloading the
                // entity.
                if (entitySounds.TryGetValue(entity.ResId, out e))
                {
                    entitySounds.Remove(entity.ResId);
                }
                entity.Unload();
                entity = null;
            }
            if (bRemoveCache)
            {

            }
        }

        protected void DestroySound()
        {

        }

        public bool IsLoadedDone()
        {
            return IsLoaded;
        }

        public void Play()
        {
            // Runs once per process, on the first Play of any instance; assigning SoundOn here
            // also applies it to all registered sounds.
            if (!IsSetPlayerSetting)
            {
                IsSetPlayerSetting = true;
                SoundOn = LJPlayerSetting.Instance.ToggleVoice;
            }
            if (SoundOn == false)
            {
                return;
            }
            if (entity == null)
            {
                return;
            }
            entity.Play();
        }

        public void Stop()
        {
            // Needs a loaded entity; after Unload the entity is null.
            entity.Stop();
        }

        #region static
        public void RemoveCacheSound(string strKey)
        {
            LJResObject cacheObj = null;
            if (strKey != null)
            loadedObjects.TryGetValue(strKey, out cacheObj);
            if (cacheObj != null)
            {
                // The reference is released before the entry is dropped; a null key or a missing
                // entry does nothing.
                cacheObj.UnReffer();
                loadedObjects.Remove(strKey);
            }

        }

        public void AddCacheSound(string strKey, LJResObject Obj)
        {
            // An existing key keeps its first object. A newly cached object must wrap a
            // GameObject, which stays hidden while cached.
            if (loadedObjects.ContainsKey(strKey))
                return;
            (Obj.GetObj() as GameObject).SetActive(false);
            loadedObjects[strKey] = Obj;
        }

        public bool GetCacheSound(string strKey, out LJResObject Obj)
        {
            LJResObject cacheObj = null;
            if (strKey != null)
                loadedObjects.TryGetValue(strKey, out cacheObj);

            Obj = cacheObj;

            if (Obj == null)
            {
                return false;
            }

            return true;
        }

        public void PlaySound(int id)
        {
            LJEntitySound sound = null;
            if (entitySounds.TryGetValue(id, out sound))
            {
                // Only ids registered by a completed load are played, and nothing plays while
                // SoundOn is false.
                if (SoundOn)
                {
                    sound.Play();
                }
            }
        }

        public LJEntitySound GetSound(int id)
        {
            // Returns null for an unknown id.
            LJEntitySound sound = null;
            if (entitySounds.TryGetValue(id, out sound))
            {
                return sound;
            }
            return sound;
        }
        #endregion

        public void ClearCacheSound()
        {
            // Releases every cached reference and unloads every registered entity, including those
            // loaded by other instances.
            foreach (var kv in loadedObjects)
            {
                kv.Value.UnReffer();
            }
            loadedObjects.Clear();
            foreach (var kv in entitySounds)
            {
                kv.Value.Unload();
            }
            entitySounds.Clear();
        }
    }
}
