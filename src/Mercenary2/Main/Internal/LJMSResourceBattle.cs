/*
 * Runs a resource battle as a main state. Enter creates and loads a new battle, and Update
 * advances it once per frame. Leave unloads the battle, then has the resource module clear its
 * cache, empties the effect and sound caches, and has Unity free unused assets before a garbage
 * collection.
 */
using System;
using UnityEngine;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Sound;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSResourceBattle : LJMainState
    {
        protected LJResourceBattle battle;

        public LJMSResourceBattle()
            : base()
        {
        }

        /** Override */
        public override void Enter()
        {
            battle = new LJResourceBattle();
            battle.Load();
        }

        /** Override */
        public override void Update()
        {
            battle.Update();
        }

        /** Override */
        public override void Leave()
        {
            battle.Unload();
            // The reference is dropped after Unload, so the battle can be collected by the
            // GC.Collect call below.
            battle = null;

            LJMsgClearCache obj = new LJMsgClearCache();
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, obj);

            LJEffect.CacheManager().ClearCacheEffect();
            LJSound.CacheManager().ClearCacheSound();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
