/*
 * Main state for the virtual battle. Enter logs an analytics event, builds and loads the battle,
 * and sets the map manager's mission id to 10000. Leave unloads the battle and sends a
 * guide-finish message. It then clears the resource, effect and sound caches, unloads unused
 * assets and forces a garbage collection.
 */
using System;
using Cymevel.Mercenary2.Logic;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Message;
using UnityEngine;
using Cymevel.Mercenary2.TalkingDataShareSdk;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSVirtaulBattle : LJMainState
    {
        protected LJVirtaulBattle battle;

        public LJMSVirtaulBattle()
        { }

        public override void Enter()
        {
            LJTalkingDataShareSdkScript.Instance.OnEvent("400001-BeginVirtureBattle", null);
            battle = new LJVirtaulBattle();
            battle.Load();
            // The mission id is set only after Load returns.
            LJMapManager.Instance.SetMissionId(10000);
        }

        public override void Update()
        {
            battle.Update();
        }

        public override void Leave()
        {
            battle.Unload();
            battle = null;
            // The tutorial is over: its guide (the id of its mission, 10000) is finished, so the next
            // login goes to the city.
            LJGame.Instance.SendMessage(this, MsgTarget.Guide, new LJMsgGuideFinish(LJMapManager.Instance.GetCurMissionId()));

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
