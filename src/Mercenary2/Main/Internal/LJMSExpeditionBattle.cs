/*
 * Three main-state wrappers for PVE, PVP and expedition battles. Each creates its battle object on
 * Enter, ticks it on Update, and on Leave unloads it. Leave then sends a clear-cache message to
 * the resource target, clears the effect and sound caches, unloads unused Unity assets and forces
 * a garbage collection. The cleanup runs after the battle reference is dropped, so this state no
 * longer keeps the battle reachable. The PVP state also exposes itself through a static field and
 * can rebuild its battle in place.
 */
using System;
using Cymevel.Mercenary2.Logic;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;
using Cymevel.Mercenary2.TalkingDataShareSdk;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSPveBattle : LJMainState
    {
        protected LJPVEBattle battle;

        public LJMSPveBattle()
        { }
        
        public override void Enter()
        {
            battle = new LJPVEBattle();
            battle.Load();
        }

        public override void Update()
        {
            // LJMain calls Enter before any Update, so battle is set here.
            battle.Update();
        }

        public override void Leave()
        {
            battle.Unload();
            battle = null;

            // 清理缓存
            LJMsgClearCache clearCacheMsg = new LJMsgClearCache();
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, clearCacheMsg);
            LJEffect.CacheManager().ClearCacheEffect();
            
            LJSound.CacheManager().ClearCacheSound();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
    public class LJMSPvpBattle : LJMainState
    {
        protected LJPVPBattle battle;

        public LJMSPvpBattle()
        { }

        /// <summary>
        /// Set on each Enter and not reset by Leave.
        /// </summary>
        public static LJMSPvpBattle instance = null;

        public override void Enter()
        {
            instance = this;
            battle = new LJPVPBattle();
            battle.Load();
        }

        public override void Update()
        {
            battle.Update();
        }

        public override void Leave()
        {
            battle.Unload();
            battle = null;

            // 清理缓存
            LJMsgClearCache clearCacheMsg = new LJMsgClearCache();
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, clearCacheMsg);
            LJEffect.CacheManager().ClearCacheEffect();

            LJSound.CacheManager().ClearCacheSound();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        public override void AgainEnter()
        {
            // Re-entering with a live battle runs the full Leave cleanup before a new battle is
            // built and loaded.
            if (battle != null)
                Leave();

            battle = new LJPVPBattle();
            battle.Load();
        }
    }

    public class LJMSExpeditionBattle : LJMainState
    {
        protected LJExpeditionBattle battle;

        public LJMSExpeditionBattle()
        { }

        public override void Enter()
        {
            battle = new LJExpeditionBattle();
            battle.Load();
        }

        public override void Update()
        {
            battle.Update();
        }

        public override void Leave()
        {
            battle.Unload();
            battle = null;

            // 清理缓存
            LJMsgClearCache clearCacheMsg = new LJMsgClearCache();
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, clearCacheMsg);
            LJEffect.CacheManager().ClearCacheEffect();

            LJSound.CacheManager().ClearCacheSound();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
