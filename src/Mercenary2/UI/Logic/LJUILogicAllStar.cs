/*
 * Drives the all-star damage panel. On each show it asks the data layer for two things: the
 * alliance campaign's damage for the selected chapter and current mission, and the hero table.
 * Once both are held, it sorts the damage list from highest to lowest and passes it to the panel,
 * together with the current mission's chapter text and name. The campaign answer is also stored as
 * LJUIDataAllianceTuituData.Instance.TuituPdt. A record button asks for one fight record and then
 * opens the record view.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAllStar : LJUILogic
    {
        /// <summary>
        /// Both pdt and heroCfg are kept across shows. Once both are set, every later answer to
        /// either query refills the panel.
        /// </summary>
        private LJPDtAllianceTuitu pdt;
        private LJUIPanelAllStar listPanel;
        private LJDtHeroCfg heroCfg;
        public LJUILogicAllStar(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                listPanel = Panel as LJUIPanelAllStar;
                return true;
            }
            return false;
        }

        void OnDataQuery(LJData data)
        {
            if (data is LJDtAllianceTuitu)
            {
                // The answer is stored both here and in the shared campaign data, as one and the
                // same object.
                pdt = LJUIDataAllianceTuituData.Instance.TuituPdt = data as LJPDtAllianceTuitu;
            }
            if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }
            if (pdt != null && heroCfg != null)
                FillAllTuituInfos();
        }

        /// <summary>
        /// Sorts by damage, highest first. For example, damages 300, 500, 100 become 500, 300, 100.
        /// Equal damages return 0, and List.Sort is not stable, so fighters with equal damage may
        /// change their relative order.
        /// </summary>
        int FighterCompare(LJFighterDamageInfo info1, LJFighterDamageInfo info2)
        {
            int result = 0;
            if (info1.DamageValue > info2.DamageValue)
                result = -1;
            else if (info1.DamageValue < info2.DamageValue)
                result = 1;
            return result;
        }

        void FillAllTuituInfos()
        {
            // Nothing is filled when there is no mission table for the map manager's current
            // mission id.
            LJDtMissionTab missionCfg = LJMapManager.Instance.GetMissionTab(LJMapManager.Instance.GetCurMissionId());
            if (missionCfg != null)
            {
                // Sorts in place, so the list in the shared TuituPdt is reordered as well.
                if (pdt.FighterDamageInfos != null && pdt.FighterDamageInfos.Count > 0)
                    pdt.FighterDamageInfos.Sort(FighterCompare);

                listPanel.FillData(missionCfg.Chapters, missionCfg.MissionName, pdt.FighterDamageInfos, heroCfg);
            }
        }

        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)((int)obj));
            }
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }

        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    OnQueryData();
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    HidePanel();
                    break;
            }
        }

        void OnQueryData()
        {
            LJDtAllianceTuitu.QPAllianceWarDamage q = new LJDtAllianceTuitu.QPAllianceWarDamage();
            q.Refresh = true;
            // The chapter comes from the selected chapter in the shared data, while the mission
            // comes from the map manager's current mission. Refresh asks for fresh data.
            q.ChapterId = LJUIDataAllianceTuituData.Instance.SelChapterId;

            int mapId = LJMapManager.Instance.GetCurMapId();
            int missionId = LJMapManager.Instance.GetCurMissionId();
            q.MissonId = missionId;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, OnDataQuery, q));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJData.QPAll()));
        }

        void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIAllianceAllStar));
        }

        void ProcessPanelMessage(string message)
        {
            if (message.Equals("CheckRecordBtnEvent"))
            {
                OnCheckRecord();
            }
        }

        void OnCheckRecord()
        {
            int mapId = LJMapManager.Instance.GetCurMapId();
            int missionId = LJMapManager.Instance.GetCurMissionId();

            LJDtAllianceTuitu.QPAllianceFightRecord q = new LJDtAllianceTuitu.QPAllianceFightRecord();
            // Here the chapter id is the map manager's current map id, and CheckRecordIndex picks
            // which ranked record to ask for.
            q.ChapterId = mapId;
            q.MissionId = missionId;
            q.Ranking = LJUIDataAllianceTuituData.Instance.CheckRecordIndex;
            q.Refresh = true;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, OnRecordDataQuery, q));
        }

        void OnRecordDataQuery(LJData data)
        {
            if (data is LJDtAllianceTuitu)
            {
                // The record view opens only after the data layer has answered with campaign data.
                LJUIHelperFight.Instance.GoToAllianceFightRecord();
            }
        }
    }
}
