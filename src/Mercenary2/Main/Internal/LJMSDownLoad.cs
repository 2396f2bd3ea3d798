/*
 * Finishes the download step and prepares for login. Enter logs an analytics event and immediately
 * requests the Login state, so the real work happens in Leave as the state is left. Leave prepares
 * resources and sends queries to preload a fixed set of config tables without callbacks. The first
 * time it runs, it also queries the platform table, and OnDataQuery may turn anti-aliasing on.
 * Leave then applies the anti-aliasing setting, records the applied value and logs a completion
 * event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Main.Internal
{
    internal class LJMSDownLoad : LJMainState
    {

        /// <summary>
        /// Set only by OnDataQuery from the platform-config result.
        /// </summary>
        private LJDtPlatFormCfg platformCfg;

        public LJMSDownLoad()
            : base()
        {

        }

        /** Override */
        public override void Enter()
        {
            //开始资源下载统计

            LJTalkingDataShareSdkScript.Instance.OnEvent("200001-AutoUpdate");

            // Login is requested right away; the loading below happens in Leave, when that switch
            // takes this state out.
            LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
            {
                NextState = MainStateEnum.Login
            } );

        }

        /** Override */
        public override void Update()
        {

        }

        /** Override */
        public override void Leave()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, new LJMsgResPrepare());

            // A null callback means the results are not used here; these queries only ask the data
            // module to load each table.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgActivityMission, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgArenaReward, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAchievement, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgCalculate, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonsterTeam, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHeroLevel, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMap, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonster, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgDropBag, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, null,
                new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, null,
                new LJData.QPAll()));

            // FirstLogin is set before the query is sent, so the platform check runs only while
            // the stored flag is still false.
            if (!LJPlayerSetting.Instance.FirstLogin)
            {
                LJPlayerSetting.Instance.FirstLogin = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgPlatform, OnDataQuery,
                    new LJData.QPAll()));

            }

            // Uses 8 samples when the toggle is on and 0 when it is off, and the value applied is
            // recorded in lastAniAliasing.
            if (LJPlayerSetting.Instance.ToggleAniAliasing)
            {
                QualitySettings.antiAliasing = 8;
            }
            else
            {
                QualitySettings.antiAliasing = 0;
            }
            LJPlayerSetting.Instance.lastAniAliasing = LJPlayerSetting.Instance.ToggleAniAliasing;

            //资源下载完成统计
            LJTalkingDataShareSdkScript.Instance.OnEvent("200002-AutoUpdateFinish");
        }

        /// <summary>
        /// Goes through the platform table in key order. The first tab whose Platform is a prefix
        /// of the device string turns anti-aliasing on and stops the search. For example, device
        /// "ABC-12" matches tab "ABC". No match leaves the toggle as it was, because this method
        /// never turns it off.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlatFormCfg)
            {
                platformCfg = data as LJDtPlatFormCfg;
                List<int> keys = platformCfg.GetTabKeys();
                string platForm = LJPerformanceManager.Instance.GetDevicePlatformString();
                for (int i = 0; i < keys.Count; i++)
                {
                    LJDtPlatFormTab tab = platformCfg.GetTab(keys[i]) as LJDtPlatFormTab;
                    if (!string.IsNullOrEmpty(platForm) && platForm.StartsWith(tab.Platform))
                    {
                        LJPlayerSetting.Instance.ToggleAniAliasing = true;
                        break;
                    }
                }
                LJPlayerSetting.Instance.lastAniAliasing = LJPlayerSetting.Instance.ToggleAniAliasing;
            }
        }
    }
}
