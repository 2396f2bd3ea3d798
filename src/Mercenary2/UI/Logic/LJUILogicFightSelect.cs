/*
 * Runs the fight-selection panel: it listens for panel messages, turns button strings into
 * actions, and either starts a fight or backs out. On confirm, a return to the alliance is first
 * blocked unless the current mission check passes. Resource fights send a data query with the
 * chosen point and lineup, and the fight only begins in the query callback once a preparation
 * result comes back; other fight types begin at once. Backing out restores the plunder panels for
 * resource fights, lets the panel run its own back step, then hides the selection panel. All
 * shared state is read from and written to singleton instances.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicFightSelect : LJUILogic
    {
        public LJUILogicFightSelect(byte id, LJUIPanel panel) : base(id, panel)
        {
        }

        /// <summary>
        /// The message handler is attached only if base initialisation succeeds; otherwise no
        /// listener is added and false is passed up.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(new LJUIEventWidget.MessageListener(OnPanelMsgHandler));
                return true;
            }
            return false;
        }

        #region 面板消息处理
        /// <summary>
        /// Panel messages arrive as plain objects: enum values carry lifecycle events, strings
        /// carry button events, and any other type is ignored.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }
        // 面板基本消息处理
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
            }
        }
        // 面板消息处理
        private void ProcessPanelMessage(string message)
        {
            // Unrecognised strings fall through the switch without any action.
            switch (message)
            {
                case "NextBtnEvent":
                    OnClickNextBtn();
                    break;
                case "CloseBtnClickEvent":
                    OnClickBackBtn();
                    break;
            }
        }
        #endregion

        #region 按钮事件处理响应
        // 战斗按钮事件
        private void OnClickNextBtn()
        {
            // The mission check runs only for a return to the alliance; any result other than Pass
            // shows the tip and stops before a fight starts.
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                ushort mapId  = (ushort)LJMapManager.Instance.GetCurMapId();
                ushort missionId = (ushort)LJMapManager.Instance.GetCurMissionId();
                LJMapPassError err = LJMapManager.Instance.CheckMissionNotPassPrompt(missionId);
                if (err != LJMapPassError.Pass)
                {
                    LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("E_C144"));
                    return;
                }
            }

            // 如果是资源战，那么战斗的时候需要进行fight begin
            if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                // Each war type builds its own query parameter with the same point and current
                // lineup; a war type not listed here sends nothing, yet the method still returns
                // below, so no fight starts.
                if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.OccupyFight)
                {
                    LJDtResourceFight.OPCharResourceGrab grabeParam = new LJDtResourceFight.OPCharResourceGrab();
                    grabeParam.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                    grabeParam.LineupHeroIds = LJPlayerSetting.Instance.GetFightHeros();
                    grabeParam.Refresh = true;
                    // The reply comes back through OnBattleDataQueried, which decides whether the
                    // fight begins.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight,
                                                                    new DataQueryHandler(OnBattleDataQueried), new LJDtQueryParam[] { grabeParam }));
                }
                else if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.PlunderFight)
                {
                    LJDtResourceFight.OPCharResourceRob beGrabedParam = new LJDtResourceFight.OPCharResourceRob();
                    beGrabedParam.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                    beGrabedParam.LineupHeroIds = LJPlayerSetting.Instance.GetFightHeros();
                    // Plunder and nameless plunder build the same rob parameter and differ only in
                    // this flag, false here and true in the branch below.
                    beGrabedParam.IsCryptonym = false;
                    beGrabedParam.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight,
                                                                    new DataQueryHandler(OnBattleDataQueried), new LJDtQueryParam[] { beGrabedParam }));

                }
                else if (LJUIDataResourceFight.Instance.resourceWarType == LJUIDataResourceFight.ResourceWarType.NoNamePlunderFight)
                {
                    LJDtResourceFight.OPCharResourceRob beGrabedParam = new LJDtResourceFight.OPCharResourceRob();
                    beGrabedParam.PointId = LJUIDataResourceFight.Instance.resourceInfo.PointId;
                    beGrabedParam.LineupHeroIds = LJPlayerSetting.Instance.GetFightHeros();
                    beGrabedParam.IsCryptonym = true;
                    beGrabedParam.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight,
                                                                    new DataQueryHandler(OnBattleDataQueried), new LJDtQueryParam[] { beGrabedParam }));
                }
                // Returning here keeps resource fights from starting at once; they wait for the
                // query reply.
                return;
            }
			// Reached only for fight types other than resource fights.
			LJUIHelperFight.Instance.OnFightBegin();
		}

        // 进入战斗处理  
        protected void OnBattleDataQueried(LJData data)
        {
            // Data of any other type fails the cast and is ignored, so no fight starts.
            LJDtResourceFight resourceBattleData = data as LJDtResourceFight;
            if (resourceBattleData != null)
            {
                // With no preparation result the panel backs out, CanShow is set to false and
                // error 202 is shown instead of starting the fight.
                if (resourceBattleData.FightePrepareResult == null)
                {
                    OnClickBackBtn();
                    LJUIDataResourceFight.Instance.CanShow = false;
                    LJUIUtils.Instance.ShowUIErrorInfo(202, string.Empty);
                    return;
                }
                // The preparation result is stored in the shared resource-fight data before the
                // fight begins.
                LJUIDataResourceFight.Instance.FightePrepareResult = resourceBattleData.FightePrepareResult;
                LJUIHelperFight.Instance.OnFightBegin();
            }
        }

        private void OnClickBackBtn()
        {
            if (LJUIHelperFight.Instance.FightType == LJFightType.ResourceFight)
            {
                // For resource fights the current UI camera is disabled and NotClear reset, then
                // ShowPanel is called for the plunder main and plunder status panels with
                // different flags.
                UICamera.currentCamera.enabled = false;
                LJUIDataResourceFight.Instance.NotClear = false;
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderMain, true, false, true, null);
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderStatus, false, false, false, null);
            }
            // The panel is cast to the fight-select type; its own back step runs before the
            // selection panel is hidden.
            LJUIPanelFightSelect panel = Panel as LJUIPanelFightSelect;
            panel.OnBackBtnOperation();
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightSelect);
        }
        #endregion
    }
}
