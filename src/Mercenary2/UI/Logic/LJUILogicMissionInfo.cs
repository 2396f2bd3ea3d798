/*
 * Drives the mission-info panel. Initial hooks the panel message handler, subscribes OnGetItems to
 * player-data changes, and queries the VIP and number-setting configs. Button event strings are
 * routed to handlers for advancing, closing, sweeping, resetting and showing tips. A sweep click
 * runs checks for VIP level on multi-sweeps, strength, the daily fight limit and ticket count
 * before an OPWipeOut or OPActivityWipeOut operation is sent. A failed check opens the strength
 * purchase, a reset dialog or a ticket dialog whose OK callback resends the sweep. OnGetItems
 * stores returned results in LJUIDataMap and opens the single or multi result panel.
 */
using System.Collections.Generic;
using UITILS = Cymevel.Mercenary2.UI.Utils.LJUIUtils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 关卡介绍界面逻辑
    /// </summary>
    public class LJUILogicMissionInfo : LJUILogic
    {

        /// <summary>
        /// Filled from the VIP config query in OnDataQuery and looked up by the player's VIP level
        /// to decide whether a multi-sweep is allowed.
        /// </summary>
        private LJDtVipCfg vipCfg;
        /// <summary>
        /// Number-setting config filled in OnDataQuery; its ResetEliteSpend column becomes the
        /// reset cost list in LJUIDataMap.
        /// </summary>
        private LJDtPNumberSettingCfg numCfg;
        /// <summary>
        /// Set by the player query sent on PanelShow and PanelSwitchTop; CanWipeout returns false
        /// while this or vipCfg is still null.
        /// </summary>
        private LJDtPlayerMe playerMe;        

        /// <summary>
        /// Cleared by WipeOut and set again in OnGetItems only when a result list with at least one
        /// entry arrives, so the normal sweep buttons ignore clicks while a sweep is pending.
        /// </summary>
        private bool canClickWipeOutBtn = true;
        /// <summary>
        /// Recorded before the checks run, so OnCallBackDialogWipeOutUseDia can resend the same
        /// sweep type after the ticket dialog.
        /// </summary>
        private bool wipeOutOnce = true;//是否扫荡一次,false的时候扫荡10次
        /// <summary>
        /// Count passed to DoActivityWipe when the ticket dialog for an activity sweep is
        /// confirmed: 1 from the single button, the activity's left times from the multi button.
        /// </summary>
        private int activity_wipe_time = 1;//扫荡时间

        public LJUILogicMissionInfo(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// Returns false without registering anything if base initialisation fails; otherwise the
        /// config answers arrive later in OnDataQuery, so the sweep checks can't rely on them right
        /// after this returns.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
            }
            else
            {
                return false;
            }

            Panel.AddMsgHandler(OnPanelMsgHandler);
            // OnGetItems is where sweep results come back; it is removed again on PanelDestory.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnGetItems));
            //Query Data
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgVip, OnDataQuery, new LJData.QPAll()));
            //数值设定 探索次数重置
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgNumber, OnDataQuery, new LJData.QPAll()));

            return true;
        }

        /// <summary>
        /// Shared callback for the VIP, number and player queries, branching on the runtime type of
        /// the returned data.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtVipCfg)
            {
                vipCfg = data as LJDtVipCfg;
                // Stores in LJUIDataMap the first key, in GetTabKeys order, whose tab allows
                // multi-sweep; error 56 shows this level when a lower VIP level tries a
                // multi-sweep.
                foreach (var temp in vipCfg.GetTabKeys())
                {
                    if ((vipCfg.GetTab(temp) as LJDtVipTab).canWipeOutTenth == true)
                    {
                        LJUIDataMap.Instance.wipeOutMoreVipLevel = (byte)temp;

                        break;
                    }
                }
            }
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }

            if (data is LJDtPNumberSettingCfg)
            {
                numCfg = data as LJDtPNumberSettingCfg;
                // Cleared first so a repeated answer rebuilds the list instead of appending to it.
                LJUIDataMap.Instance.resetCost.Clear();

                // Reads tabs from key 1 upward and stops at the first ResetEliteSpend of 0; e.g.
                // spends 10, 20, 50 then 0 give resetCost [10, 20, 50].
                for (int i = 1; ; i++ )
                {
                    LJDtPNumberSettingTab tab = numCfg.GetTab(i) as LJDtPNumberSettingTab;
                    if (tab.ResetEliteSpend == 0)
                        break;
                    LJUIDataMap.Instance.resetCost.Add(tab.ResetEliteSpend);
                }

                // Index of the last cost, used by CanResetMission once resetNumber runs past the
                // list; with three costs it is 2.
                LJUIDataMap.Instance.resetCostListCount = (byte)(LJUIDataMap.Instance.resetCost.Count - 1);
            }
        }

        /// <summary>
        /// Panel messages are either lifecycle enum values or button event strings; anything else
        /// is ignored.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string msg = obj as string;
                ProcessPanelMessage(msg);
            }
        }



        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {                        
                        // Refreshes playerMe whenever the panel is shown, using the base query
                        // parameters.
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                    }
                    break;

                case LJUIDefine.PanelBaseMessage.PanelHide:
                    {
                    }
                    break;
                case LJUIDefine.PanelBaseMessage.PanelDestory://界面摧毁后移除监听
                    {
                        // Removes both change handlers; the alliance one is only added by
                        // OnClickNextBtn.
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnGetItems));
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceTuitu, OnDataChange));
                    }
                    break;
                    case LJUIDefine.PanelBaseMessage.PanelSwitchTop:
                    // Same player re-query as on PanelShow.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            // Unknown event strings fall through and do nothing.
            switch (message)
            {
                case "NextBtnEvent"://挑战下一关
                    OnClickNextBtn();                    
                    break;
                case "CloseBtnClickEvent"://关闭按钮
                    OnClickBackBtn();                    
                    break;
                case "ClearMissionOneTimeBtnEvent":
                    OnClickClearMissionOneTimeBtn();
                    break;
                case "ClearMissionTenTimeBtnEvent":
                    OnClickClearMissionTenTimeBtn();
                    break;
                case "RestBtnEvent":
                    OnRestBtnClick();
                    break;
                case "TipsBtnClickEvent":
                    OnTipsBtnClick();
                    break;
                case "AllStarBtnClickEvent":
                    OnAllStarBtnClick();
                    break;
                case "ClearActivityMissionOneTimeBtnEvent":
                    OnClickClearActivityMissionOneTimeBtn();
                    break;

                case "ClearActivityMissionTenTimeBtnEvent":
                    OnClickClearActivityMissionTenTimeBtn();
                    break;
            }
        }

        private void OnClickNextBtn()
        {
            // In the alliance flow the enter operation is sent only if the current mission passes
            // CheckMissionNotPassPrompt, and fight selection opens later from OnDataChange;
            // otherwise fight selection opens at once.
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                ushort missionid = (ushort)LJMapManager.Instance.GetCurMissionId();
                var error = LJMapManager.Instance.CheckMissionNotPassPrompt(missionid);
                if (error != LJMapPassError.Pass)
                {
                    UITILS.Instance.ShowTipInfo(UITILS.Instance.GetString("E_C144"));
                    return;
                }

                LJDtAllianceTuitu.OPAllianceTuituEnter op = new LJDtAllianceTuitu.OPAllianceTuituEnter();
                op.ChapterId = LJUIDataAllianceTuituData.Instance.SelChapterId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceTuitu, op));
                // The handler is added after the enter operation; OnDataChange opens fight
                // selection when the enter result appears in the change params.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceTuitu, OnDataChange));
            }
            else
            {
                UITILS.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false, false);
            }

        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Acts only on OPAllianceTuituEnterRes entries, storing FirstEnterTime before showing
            // the fight selection panel.
            if (data is LJDtAllianceTuitu)
            {
                foreach (var param in changeParams)
                {
                    if (param is LJDtAllianceTuitu.OPAllianceTuituEnterRes)
                    {

                        LJDtAllianceTuitu tuituData = (LJDtAllianceTuitu)data;

                        LJUIDataAllianceTuituData.Instance.EnterTime = tuituData.FirstEnterTime;

                        UITILS.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false, false);
                    }
                }
            }
        }

        private void OnClickBackBtn()
        {
            // Hides this panel by its global id; OnGetItems also calls this when activity runs are
            // used up.
            UITILS.Instance.HidePanel(LJUIGlobal.IdUIMissionInfo);

        }


        /// <summary>
        /// 扫荡1次
        /// </summary>
        private void OnClickClearMissionOneTimeBtn()
        {
            // Set before the checks so a later ticket-dialog confirmation repeats a single sweep.
            wipeOutOnce = true;
            if (canClickWipeOutBtn)
            {
                if (CanWipeout(1, false))
                {
                    WipeOut(LJSweepType.One);
                }
            }

        }

        /// <summary>
        /// 扫荡10次
        /// </summary>
        private void OnClickClearMissionTenTimeBtn()
        {
            // Set before the checks so a confirmed ticket dialog sends a multi sweep.
            wipeOutOnce = false;
            if (canClickWipeOutBtn)
            {
                // Strength and tickets are checked against LJUIDataMap.wipeOutTime runs, and the
                // VIP multi-sweep flag is required.
                if (CanWipeout(LJUIDataMap.Instance.wipeOutTime, true))
                {
                    WipeOut(LJSweepType.Times);
                }
            }
        }

        private void OnClickClearActivityMissionOneTimeBtn()
        {
            // Single activity sweep: costs are checked for one run and the sweep is sent with
            // count 1.
            activity_wipe_time = 1;
            if (CanActivityWipe(1, LJSweepType.One))
            {
                DoActivityWipe(1);
            }
        }

        private void OnClickClearActivityMissionTenTimeBtn()
        {
            // The activity's remaining count serves both for the checks and as the sweep count;
            // DoActivityWipe turns any count above 1 into a multi sweep.
            activity_wipe_time = LJUIDataEveryday.Instance.GetActivityUIData().LeftTimes;
            if (CanActivityWipe(LJUIDataEveryday.Instance.GetActivityUIData().LeftTimes, LJSweepType.Times))
            {
                DoActivityWipe(LJUIDataEveryday.Instance.GetActivityUIData().LeftTimes);
            }
        }


        private void DoActivityWipe(int time)
        {
            LJDtPlayerMe.OPActivityWipeOut opWipeOut = new LJDtPlayerMe.OPActivityWipeOut();
            opWipeOut.ActivityType = (int)LJUIDataEveryday.Instance.GetActivityUIData().ActivityType;
            // Only whether the count exceeds 1 is sent: 1 gives One, 3 gives Times.
            opWipeOut.SweepType = time > 1 ? LJSweepType.Times : LJSweepType.One;
            // Uses the difficulty index last clicked in the everyday data.
            opWipeOut.HardLevel = LJUIDataEveryday.Instance.clickLevelIndex;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, opWipeOut));
        }

        /// <summary>
        /// 判断是否可以扫荡
        /// </summary>
        private bool CanActivityWipe(int time, LJSweepType type)
        {
            // Same VIP, strength and ticket checks as CanWipeout, but with no daily fight limit,
            // and the mission comes from the everyday activity data.
            LJDtVipTab vipTab = vipCfg.GetTab((int)playerMe.VipLevel) as LJDtVipTab;
            if (type == LJSweepType.Times && !vipTab.canWipeOutTenth)
            {
                UITILS.Instance.ShowUIErrorInfo(56, LJUIDataMap.Instance.wipeOutMoreVipLevel.ToString());
                return false;
            }

            ushort missionId = (ushort)LJUIDataEveryday.Instance.GetMissionId();
            // Cost per run is Cost + CostWin; e.g. 6 + 4 over 3 runs needs 30 strength, and
            // anything less opens the strength purchase.
            LJDtMissionTab missionTab = LJMapManager.Instance.GetMissionTab(missionId);
            //判断体力
            if (playerMe.CurStrength < (missionTab.Cost + missionTab.CostWin) * time)//如果剩余体力小于战斗体力消耗加获胜体力消耗之和
            {
                // Flags that the strength purchase was opened from this panel before starting it.
                LJUIDataBuyPhysical.Instance.OpenByMissionInfo = true;
                LJUIDataBuyPhysical.Instance.BuyPhysical();
                return false;
            }
            //判断是否有扫荡券
            if (CheckWipeScrollNum() < time)//如果数量小于扫荡次数
            {
                // The dialog quotes time * SweepLowPay and the run count; e.g. 3 runs with
                // SweepLowPay 2 shows 6. OK resends through OnCallBackDialogActivityWipeOutUseDia.
                byte lowPay = UITILS.Instance.GetGameMasterTab().SweepLowPay;
                UITILS.Instance.ShowUIDialog(UITILS.Instance.GetString("SweepTimesNotEnough", new string[] { (time * lowPay).ToString(), time.ToString() }), UITILS.Instance.GetString("Yes"), UITILS.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogActivityWipeOutUseDia, false);
                return false;

            }
            return true;
        }


        /// <summary>
        /// 扫荡
        /// </summary>
        /// <param name="type"></param>
        private void WipeOut(LJSweepType type)
        {
            // Locks the normal sweep buttons until OnGetItems receives a non-empty result, and
            // sets LJUIDataMap.canHide to false.
            canClickWipeOutBtn = false;
            LJUIDataMap.Instance.canHide = false;
            LJDtPlayerMe.OPWipeOut op = new LJDtPlayerMe.OPWipeOut();
            // The mission id is read again at send time, including when called from the ticket
            // dialog callback.
            op.MissionId = LJMapManager.Instance.GetCurMissionId();
            op.SweepType = type;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
        }

        /// <summary>
        /// 判断是否可以扫荡
        /// </summary>
        private bool CanWipeout(int wipeTime, bool wipeTenth)
        {
            // Returns false without any message until both queries have answered.
            if (vipCfg == null || playerMe == null) return false;
            //获得当前关数
            ushort missionid = (ushort)LJMapManager.Instance.GetCurMissionId();
            LJDtMissionTab missiontab = LJMapManager.Instance.GetMissionTab(missionid);//从数据中心拿当前关卡的TAB

            LJDtVipTab vipTab = vipCfg.GetTab((int)playerMe.VipLevel) as LJDtVipTab;

            // Multi-sweep needs canWipeOutTenth on the tab for the player's current VIP level;
            // error 56 shows the lowest level that allows it.
            if (wipeTenth && vipTab.canWipeOutTenth == false)
            {
                UITILS.Instance.ShowUIErrorInfo(56, LJUIDataMap.Instance.wipeOutMoreVipLevel.ToString());
                return false;
            }

            //判断体力
            if (playerMe.CurStrength < (missiontab.Cost + missiontab.CostWin) * wipeTime)//如果剩余体力小于战斗体力消耗加获胜体力消耗之和
            {
                LJUIDataBuyPhysical.Instance.OpenByMissionInfo = true;
                LJUIDataBuyPhysical.Instance.BuyPhysical();
                return false;
            }

            //判断挑战次数是否用尽
            if (LJUIDataMap.Instance.missionDayFightCount >= missiontab.FightLimitTimesEveryDay * (LJUIDataMap.Instance.resetNumber + 1) && missiontab.FightLimitTimesEveryDay != 0)//如果不买次数
            {
                // The daily limit grows with resets: FightLimitTimesEveryDay 3 with resetNumber 1
                // allows 6 fights, and a limit of 0 means no limit. CanResetMission returns false
                // on every path, so reaching the limit blocks the sweep and only shows a dialog or
                // error.
                return CanResetMission(playerMe.MapResetLimimt);
            }

            //判断是否有扫荡券
            if (CheckWipeScrollNum() < wipeTime)//如果数量小于扫荡次数
            {
                // Same ticket dialog as for activities, but OK resends through
                // OnCallBackDialogWipeOutUseDia.
                byte lowPay = UITILS.Instance.GetGameMasterTab().SweepLowPay;
                UITILS.Instance.ShowUIDialog(UITILS.Instance.GetString("SweepTimesNotEnough", new string[] { (wipeTime * lowPay).ToString(), wipeTime.ToString() }), UITILS.Instance.GetString("Yes"), UITILS.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogWipeOutUseDia, false);
                return false;

            }

            return true;
        }

        /// <summary>
        /// 判断扫荡券数量
        /// </summary>
        /// <returns></returns>
        private int CheckWipeScrollNum()
        {
            // Returns the count of the first bag entry whose item id equals SweepTicketId, or 0 if
            // there is none; later entries with the same id are not added.
            for (int i = 0; i < playerMe.BagItems.Count; i++)
            {
                LJDtBagItem bagItem = playerMe.BagItems[i];
                if (bagItem.ItemId == UITILS.Instance.GetGameMasterTab().SweepTicketId)
                {
                    return bagItem.Number;
                }
            }
            return 0;
        }

        /// <summary>
        /// 通用确认框回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogActivityWipeOutUseDia(object obj)
        {
            // Resends the activity sweep with the count saved when the button was clicked.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                DoActivityWipe(activity_wipe_time);
            }
        }

        /// <summary>
        /// 通用确认框回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogWipeOutUseDia(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // Uses wipeOutOnce from the last click; WipeOut is called without repeating the
                // checks.
                if (wipeOutOnce)
                {
                    WipeOut(LJSweepType.One);
                }
                else
                {
                    WipeOut(LJSweepType.Times);
                }
            }
        }

        /// <summary>
        /// 通用确认框回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogLowPhysical(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJUIDataBuyPhysical.Instance.BuyPhysical();
            }
        }

        /// <summary>
        /// 通用确认框回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogLowVip(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // Opens the VIP panel as a modal that does not close by itself.
                LJMsgUIShow.MsgArg argSend = new LJMsgUIShow.MsgArg();
                argSend.IsModel = true;
                argSend.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIVip, argSend));
            }
        }

        private void OnCallBackDialogResetMission(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                // Sends OPResetMission for the current mission.
                ResetMission();
            }
        }

        /// <summary>
        /// 重置关卡
        /// </summary>
        private bool CanResetMission(int nowVipResetNum)
        {
            //还可以重置吗？ 
            if (LJUIDataMap.Instance.resetNumber < nowVipResetNum)
            {
                // Cost is the entry at resetNumber, or the last entry once resetNumber runs past
                // the list; with costs [10, 20, 50], reset 1 costs 20 and reset 5 costs 50. The
                // dialog shows the cost, the remaining resets and the VIP allowance.
                int cost = 0;
                if (LJUIDataMap.Instance.resetNumber < LJUIDataMap.Instance.resetCost.Count)
                    cost = LJUIDataMap.Instance.resetCost[LJUIDataMap.Instance.resetNumber];
                else
                    cost = LJUIDataMap.Instance.resetCost[LJUIDataMap.Instance.resetCostListCount];
                //提示是否重置？
                UITILS.Instance.ShowUIDialog(UITILS.Instance.GetString("ResetMission", new string[] { cost.ToString(), (nowVipResetNum - LJUIDataMap.Instance.resetNumber).ToString(), nowVipResetNum.ToString() }), UITILS.Instance.GetString("Yes"), UITILS.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogResetMission, false);
                return false;

            }
            else if ((int)playerMe.VipLevel < 15 && LJUIDataMap.Instance.resetNumber < playerMe.MapResetLimimtMAX)//次数用完，提示vip等级提升
            {
                // Reached when the current VIP allowance is used up, the level is below 15 and
                // resetNumber is still under MapResetLimimtMAX, so a higher VIP level would allow
                // more; OK opens the VIP panel.
                UITILS.Instance.ShowUIDialog(UITILS.Instance.GetString("NeedVipUpToResetMission"), UITILS.Instance.GetString("Yes"), UITILS.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogLowVip, false);
                return false;
            }
            else
            {
                // No reset is available at any level, so only error 31 is shown.
                UITILS.Instance.ShowUIErrorInfo(31, string.Empty);                
                return false;
            }
        }

        private void ResetMission()
        {
            LJDtPlayerMe.OPResetMission opResetMission = new LJDtPlayerMe.OPResetMission();
            opResetMission.MissionId = LJMapManager.Instance.GetCurMissionId();
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, opResetMission));
        }

        /// <summary>
        /// 获得奖励Items
        /// </summary>
        /// <param name="data"></param>
        /// <param name="changeParams"></param>
        private void OnGetItems(LJData data, List<LJDtOperationParam> changeParams)
        {
            // This local shadows the playerMe field, so results handled here don't refresh the
            // field.
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            if (playerMe != null)
            {
                foreach (var param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPWipeOutRes)
                    {
                        LJDtPlayerMe.OPWipeOutRes opMissionWipe = param as LJDtPlayerMe.OPWipeOutRes;
                        LJUIDataMap.Instance.sweepResults = opMissionWipe.Res.SweepResults;
                        LJUIDataMap.Instance.addItems = opMissionWipe.Res.AddItemd;

                        // A null or empty result list opens no panel and leaves canClickWipeOutBtn
                        // false.
                        if (LJUIDataMap.Instance.sweepResults != null && LJUIDataMap.Instance.sweepResults.Count != 0)
                        {
                            canClickWipeOutBtn = true;
                            // One result opens the single-sweep panel and more open the
                            // multi-sweep panel; both get LJUIDataMap as their argument.
                            if (LJUIDataMap.Instance.sweepResults.Count == 1)//扫荡一次
                            {
                                if (LJUIDataMap.Instance.sweepResults[0].DrownItems == null)
                                {
                                    // Null drop lists become empty lists before the result panel
                                    // receives the data.
                                    LJUIDataMap.Instance.sweepResults[0].DrownItems = new List<LJGoodsInfo>();
                                }
                                LJMsgUIShow.MsgArg showarg = new LJMsgUIShow.MsgArg();
                                showarg.IsModel = true;
                                showarg.IsCloseAuto = true;
                                showarg.obj = LJUIDataMap.Instance;
                                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIWipeOutOnce, showarg));
                            }
                            else
                            {
                                for (int i = 0; i < LJUIDataMap.Instance.sweepResults.Count; i++)
                                {
                                    if (LJUIDataMap.Instance.sweepResults[i].DrownItems == null)
                                    {
                                        LJUIDataMap.Instance.sweepResults[i].DrownItems = new List<LJGoodsInfo>();
                                    }
                                }
                                // MazeWipeOut is cleared before the multi-sweep panel opens.
                                LJUIDataMap.Instance.MazeWipeOut = false;
                                LJMsgUIShow.MsgArg showarg = new LJMsgUIShow.MsgArg();
                                showarg.IsModel = true;
                                showarg.IsCloseAuto = true;
                                showarg.obj = LJUIDataMap.Instance;
                                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIWipeOutTenth, showarg));
                            }
                        }
                    }
                    else if (param is LJDtPlayerMe.OPActivityWipeOutRes)
                    {
                        // After an activity sweep, the panel closes when no runs remain; otherwise
                        // the activity sweep section is refilled.
                        if (LJUIDataEveryday.Instance.GetActivityUIData().LeftTimes == 0)
                        {
                            OnClickBackBtn();
                        }
                        else
                        {
                            (Panel as LJUIPanelMissionInfo).FillActivityWipeOut();
                        }
                    }
                }
            }
        }

        private void OnRestBtnClick()
        {
            // Shows only a reset dialog or an error; the false result is discarded.
            CanResetMission(playerMe.MapResetLimimt); 
        }

        /// <summary>
        /// 看玩法点击
        /// </summary>
        private void OnTipsBtnClick()
        {
            // Toggles the sign tips panel, with TipsShow tracking whether it is open.
            if (LJUIDataSign.Instance.TipsShow)
            {
                LJUIDataSign.Instance.TipsShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
            }
            else
            {
                LJUIDataSign.Instance.TipsShow = true;
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                // ShowCanEquipHeros is cleared before the tips panel opens.
                LJUIDataSign.Instance.ShowCanEquipHeros = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUISignTips, arg));
            }
        }

        /// <summary>
        /// 查看全明星
        /// </summary>
        private void OnAllStarBtnClick()
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            // Opens the alliance character rank panel as a modal that closes automatically.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIAllianceCharRank, arg));
        }
    }
}
