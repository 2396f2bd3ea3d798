using UnityEngine;
using Cymevel.Mercenary2.Resource.Internal;

namespace Cymevel.Mercenary2.Entity
{
    /// <summary>
    /// Base of the entities: a resource loaded by id through LJResManager and, for a prefab, the
    /// instance made from it. Load calls the handler once Prepare accepts the resource; Unload
    /// destroys the instance and gives the resource back.
    /// </summary>
    public abstract class LJEntity
    {
        private EntityLoadedHandler loadedHandler;
        protected LJResObject resObj;

        public int ResId { get; set; }

        /// <summary>
        /// The instance made from a prefab resource; null for other resources or a missing one.
        /// </summary>
        public GameObject GameObj { get; protected set; }

        public Transform Trans
        {
            get { return GameObj != null ? GameObj.transform : null; }
        }

        /// <summary>
        /// Resources load at once here, so async only keeps the callers' form.
        /// </summary>
        public virtual void Load(int resId, EntityLoadedHandler handler, bool async = false)
        {
            ResId = resId;
            loadedHandler = handler;
            resObj = LJGame.Instance.ResMgr().Load(resId, null);
            if (Prepare(resObj.GetObj()))
            {
                OnLoaded();
            }
        }

        /// <summary>
        /// Calls the handler once; entities that finish later (scenes) call it when done.
        /// </summary>
        protected void OnLoaded()
        {
            EntityLoadedHandler handler = loadedHandler;
            loadedHandler = null;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Makes the instance of a prefab. False keeps the handler for a later OnLoaded.
        /// </summary>
        protected virtual bool Prepare(object obj)
        {
            GameObject prefab = obj as GameObject;
            if (prefab != null)
            {
                GameObj = Object.Instantiate(prefab) as GameObject;
            }
            return true;
        }

        public virtual void Update()
        {
        }

        public virtual void Unload()
        {
            loadedHandler = null;
            if (GameObj != null)
            {
                Object.Destroy(GameObj);
                GameObj = null;
            }
            if (resObj != null)
            {
                resObj.UnReffer();
                resObj = null;
            }
        }
    }
}
