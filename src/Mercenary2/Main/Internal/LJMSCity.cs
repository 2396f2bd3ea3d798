/*
 * Runs the city as a main state. Enter creates and loads a new city, and Update advances it once
 * per frame. Leave unloads the city, then has the resource module clear its cache, empties the
 * effect and sound caches, and has Unity free unused assets before a garbage collection.
 */
using System;
using UnityEngine;
using Cymevel.Mercenary2.Logic.City;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Sound;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSCity : LJMainState
    {
        protected LJCity city;

        public LJMSCity()
            : base()
        {
        }

        /** Override */
        public override void Enter()
        {
            city = new LJCity();
            city.Load();
        }

        /** Override */
        public override void Update()
        {
            city.Update();
        }

        /** Override */
        public override void Leave()
        {
            city.Unload();
            city = null;

            // The cache clear runs only after the city has unloaded.
            LJMsgClearCache obj = new LJMsgClearCache();
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, obj);

            LJEffect.CacheManager().ClearCacheEffect();
            LJSound.CacheManager().ClearCacheSound();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
