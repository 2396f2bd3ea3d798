/*
 * Loads the player's energy-purchase state and runs the buy-energy flow. The private constructor
 * queries several configs and the player, and subscribes to player changes. OnDataQuery stores
 * each result; once the player, VIP and number configs are all present, OnGetCharInfo puts the
 * purchase count and next price into LJUIDataExchangeGold. BuyPhysical re-queries the player and
 * resets a stale count, then BuyPhysicalLogic picks which dialog to show. Confirming sends an
 * exchange operation. Its result comes back through OnDataChange to OnChangeCharInfo, which
 * refreshes the price and fires LJUIDataMain.buyPhysicalCb.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataBuyPhysical : LJUIData
    {
        private static LJUIDataBuyPhysical handler = null;
        /// <summary>
        /// Builds a new instance when none exists or the cached one reports IsDispose. A new
        /// instance runs the constructor again, so after disposal the next access re-sends every
        /// query and re-registers the player change handler.
        /// </summary>
        public static LJUIDataBuyPhysical Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataBuyPhysical();
                }
                return handler;
            }
        }
        /// <summary>
        /// Kept only so the readiness check in OnDataQuery can wait for it. Nothing else here reads
        /// it.
        /// </summary>
        LJDtVipCfg vipCfg;
        /// <summary>
        /// Latest player data. BuyPhysicalLogic and NowVipBuyPhysicalTimes dereference it, so a
        /// player result must have arrived before they run.
        /// </summary>
        LJDtPlayerMe playerMe;
        /// <summary>
        /// Number settings. Tabs are looked up with the count of purchases already made plus one.
        /// </summary>
        LJDtPNumberSettingCfg numCfg;
        public LJDtAllianceIconCfg allianceCfg;
        public int temp;
        /// <summary>
        /// When true, the confirm dialog uses the mission text key. It is cleared after the
        /// buy-energy dialog closes.
        /// </summary>
        public bool OpenByMissionInfo;

        /// <summary>
        /// Results come back through OnDataQuery one at a time and in no fixed order, which is why
        /// OnDataQuery waits until all three needed results are present.
        /// </summary>
        private LJUIDataBuyPhysical()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((int)LJDataGlobal.IdDtCfgVip, new DataQueryHandler(OnDataQuery), new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((int)LJDataGlobal.IdDtCfgAllianceIcon, new DataQueryHandler(OnDataQuery), new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler((int)LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((int)LJDataGlobal.IdDtCfgNumber, new DataQueryHandler(OnDataQuery), new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((int)LJDataGlobal.IdDtCfgVipPay, new DataQueryHandler(OnDataQuery), new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((int)LJDataGlobal.IdDtPlayerMe, new DataQueryHandler(OnDataQuery), new LJDtPlayer.QPBase()));
        }
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
                // Every player result taken here also sets MonthCardsResetTime to the current
                // server time.
                playerMe.MonthCardsResetTime = LJTime.ServerTime;
            }
            else if (data is LJDtVipCfg)
            {
                vipCfg = data as LJDtVipCfg;
            }
            else if (data is LJDtPNumberSettingCfg)
            {
                numCfg = data as LJDtPNumberSettingCfg;
            }
            else if (data is LJDtAllianceIconCfg)
            {
                allianceCfg = data as LJDtAllianceIconCfg;
                // Appends each tab's IconResId to the shared alliance icon list. The list is not
                // cleared first, so a repeated result appends the ids again.
                foreach (int id in allianceCfg.GetTabKeys())
                {
                    LJUIDataAlliance.Instance.IconList.Add((allianceCfg.GetTab(id) as LJDtAllianceIconTab).IconResId);
                }
            }
            // A result that matches none of the branches above is not stored, but still reaches
            // this check. Once all three are present, any later result runs OnGetCharInfo again.
            if (numCfg != null && playerMe != null && vipCfg != null)
            {
                if (playerMe.RefreshTime != null)
                {
                    LJUIDataExchangeGold.Instance.refreshTime = playerMe.RefreshTime;
                    // If the server clock is already past the refresh time, the time moves forward
                    // by one day. Example: refresh 04:00 and server 10:00 on the same day gives
                    // 04:00 the next day. Only one day is added, so a time more than a day old
                    // stays in the past.
                    if (LJTime.ServerTime.Ticks - LJUIDataExchangeGold.Instance.refreshTime.Value.Ticks > 0)
                    {
                        LJUIDataExchangeGold.Instance.refreshTime += new TimeSpan(24, 0, 0);
                    }
                }
                OnGetCharInfo();

            }
        }
        /// <summary>
        /// playerMe is replaced by the pushed data before the check. Each OPExchangeMoneyRes in the
        /// list triggers a full OnChangeCharInfo pass, so two such results run it twice.
        /// </summary>
        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {

            playerMe = data as LJDtPlayerMe;
            if (playerMe != null)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPExchangeMoneyRes)
                    {
                        OnChangeCharInfo();
                    }
                }
            }
        }
        /// <summary>
        /// Re-queries the player so that OnBuyPhysical decides with current counts and diamonds,
        /// not cached ones.
        /// </summary>
        public void BuyPhysical()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery((int)LJDataGlobal.IdDtPlayerMe, new DataQueryHandler(OnBuyPhysical), new LJDtPlayer.QPBase()));
        }
        void OnBuyPhysical(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
                if (playerMe != null)
                {
                    // Without a RefreshTime, nothing is recomputed and no dialog is shown.
                    if (playerMe.RefreshTime != null)
                    {
                        LJUIDataExchangeGold.Instance.refreshTime = playerMe.RefreshTime;
                        if (LJTime.ServerTime.Ticks - LJUIDataExchangeGold.Instance.refreshTime.Value.Ticks > 0)
                        {
                            LJUIDataExchangeGold.Instance.refreshTime += new TimeSpan(24, 0, 0);
                        }
                        foreach (LJDtPlayerMe.LJExchangeItem item in LJUIDataExchangeGold.Instance.exchangeItems)
                        {
                            if (item.Type == LJExchangeMoneyTypeEnum.Diamond2XDL)
                            {
                                // 10 * 86400000000 ticks is one day, since a tick is 100 ns.
                                // Example: last purchase yesterday 09:00 and refresh time tomorrow
                                // 04:00 are 43 hours apart, so the counter goes back to 0.
                                if ((LJUIDataExchangeGold.Instance.refreshTime.Value - item.LastExchangeTime).Ticks > 10 * 86400000000)
                                {
                                    LJUIDataExchangeGold.Instance.buyPhysicalTime = 0;
                                    // With the counter at 0, this reads tab 1, the first
                                    // purchase's price.
                                    LJDtPNumberSettingTab p_tab = numCfg.GetTab((LJUIDataExchangeGold.Instance.buyPhysicalTime + 1)) as LJDtPNumberSettingTab;
                                    if (p_tab != null)
                                    {
                                        string tab_value_str = p_tab.ExchangePhysical;
                                        // Fields 1 and 2 of the '|'-separated setting are the
                                        // diamond price and the energy gained. With fewer than
                                        // three fields, the previous values stay and the loop
                                        // moves to the next item.
                                        string[] arr_res_id = tab_value_str.Split('|');
                                        if (arr_res_id.Length < 3)
                                        {
                                            continue;
                                        }
                                        //取得体力兑换价格
                                        LJUIDataExchangeGold.Instance.buyPhysicalMoney = LJStringConverter.StringToValue<ushort>(arr_res_id[1]);
                                        LJUIDataExchangeGold.Instance.physical = LJStringConverter.StringToValue<ushort>(arr_res_id[2]);
                                    }
                                }
                            }
                        }
                        // Runs after all items are checked, whether or not any was reset.
                        BuyPhysicalLogic();
                    }
                }
            }
        }
        //兑换体力逻辑
        public  void BuyPhysicalLogic()
        {
            // Checks run in this order: the limit, then diamonds, then the video offer, then the
            // normal confirm. buyPhysicalTime counts purchases already made.
            if (LJUIDataExchangeGold.Instance.buyPhysicalTime >= NowVipBuyPhysicalTimes())
            {
                // At VIP level 15 or above, or once the count reaches EnergyBuyLimimtMAX, only the
                // limit error is shown. Below both, the player is offered a VIP upgrade.
                if ((int)playerMe.VipLevel >= 15 || LJUIDataExchangeGold.Instance.buyPhysicalTime >= playerMe.EnergyBuyLimimtMAX)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.EXPLORER_STEP_INFO_ONCE_CUR_STEP_NUMBER_LIMIT,
                                                       string.Empty);
                }
                else
                {
                    // Confirming opens the recharge panel through OnCallBackDialogNeedVipUp.
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("NeedVipUpToBuyPhysical",
                                                                                 LJUIDataExchangeGold.Instance.
                                                                                     buyPhysicalTime.ToString()),
                                                    LJUIUtils.Instance.GetString("Yes"),
                                                    LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE,
                                                    OnCallBackDialogNeedVipUp, false);
                }
            }
            else
            {
                // Example: a price of 50 with 30 diamonds offers a recharge through
                // OnCallBackDialogGold.
                if (LJUIDataExchangeGold.Instance.buyPhysicalMoney > playerMe.Diamond)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"),
                                                    LJUIUtils.Instance.GetString("Yes"),
                                                    LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogGold,
                                                    false);
                }
                else
                {
                    // Players at level 20 or above with AlreadyVideoNum below 3 get the LJUIUtils
                    // buy dialog instead of the diamond confirm.
                    if (playerMe != null && playerMe.AlreadyVideoNum < 3 && playerMe.Level >= 20)
                    {
                        LJUIUtils.Instance.ShowUIBuyDialog();
                    }
                    else
                    {
                        // Example: 2 purchases made with an allowance of 5 gives "2/5".
                        string curVipTimes = LJUIDataExchangeGold.Instance.buyPhysicalTime + "/" + NowVipBuyPhysicalTimes();
                        // Both texts take the price, the energy amount and the used/allowed
                        // string. Only the text key differs.
                        if (!Instance.OpenByMissionInfo)
                        {
                           LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("BuyEnergy",
                                                                                  LJUIDataExchangeGold.Instance.
                                                                                      buyPhysicalMoney.ToString(),
                                                                                  LJUIDataExchangeGold.Instance.
                                                                                      physical.ToString(), curVipTimes),
                                                     LJUIUtils.Instance.GetString("Yes"),
                                                     LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE,
                                                     OnCallBackDialogBuyEnergy, false);
                        }
                        else
                        {
                            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("BuyEnergyFromMission",
                                                                                  LJUIDataExchangeGold.Instance.
                                                                                      buyPhysicalMoney.ToString(),
                                                                                  LJUIDataExchangeGold.Instance.
                                                                                      physical.ToString(), curVipTimes),
                                                     LJUIUtils.Instance.GetString("Yes"),
                                                     LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE,
                                                     OnCallBackDialogBuyEnergy, false);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads straight from the player data, so playerMe must be set.
        /// </summary>
        public int NowVipBuyPhysicalTimes()
        {
            return playerMe.EnergyBuyLimimt;
        }
        /// <summary>
        /// On OK, records the diamond spend and sends one Diamond2XDL exchange to the player data.
        /// The updated count returns through OnDataChange.
        /// </summary>
        void OnCallBackDialogBuyEnergy(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
               
                TalkingDataShareSdk.LJTalkingDataShareSdkScript.Instance.OnPurchase("Diamond-购买体力",1, LJUIDataExchangeGold.Instance.buyPhysicalMoney);
                UpsightSDK.Instance.lastDiaChangeType = "- energy";
                LJDtPlayerMe.OPExchangeMoney op = new LJDtPlayerMe.OPExchangeMoney();
                op.Times = 1;  
                op.type = LJExchangeMoneyTypeEnum.Diamond2XDL;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation((int)LJDataGlobal.IdDtPlayerMe, op));
            }
            // Cleared whether the player confirmed or declined.
            Instance.OpenByMissionInfo = false;
        }
        /// <summary>
        /// On OK, opens the recharge panel as a modal that does not close automatically, for either
        /// value of OpenByMissionInfo.
        /// </summary>
        void OnCallBackDialogGold(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                if (!Instance.OpenByMissionInfo)
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((int)LJUIGlobal.IdUIPanRecharge, arg));
                }
                else
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((int)LJUIGlobal.IdUIPanRecharge, arg));
                }
            }
        }
        /// <summary>
        /// Works like OnCallBackDialogGold: OK opens the same modal recharge panel.
        /// </summary>
        void OnCallBackDialogNeedVipUp(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                if (!Instance.OpenByMissionInfo)
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((int)LJUIGlobal.IdUIPanRecharge, arg));
                }
                else
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((int)LJUIGlobal.IdUIPanRecharge, arg));
                }
            }
        }
        /// <summary>
        /// Runs after a purchase result. It reuses the exchange items already held by
        /// LJUIDataExchangeGold instead of re-reading them from playerMe.
        /// </summary>
        void OnChangeCharInfo()
        {
            LJUIDataExchangeGold exchangeGold = LJUIDataExchangeGold.Instance;
            foreach (LJDtPlayerMe.LJExchangeItem item in exchangeGold.exchangeItems)
            {
                if (item.Type == LJExchangeMoneyTypeEnum.Diamond2XDL)
                {
                    exchangeGold.buyPhysicalTime = item.ExchangeTimes;
                    // Looks up the next purchase. Example: with 3 exchanges done, this reads tab
                    // 4.
                    LJDtPNumberSettingTab p_tab = numCfg.GetTab((exchangeGold.buyPhysicalTime + 1)) as LJDtPNumberSettingTab;
                    if (p_tab != null)
                    {
                        string tab_value_str = p_tab.ExchangePhysical;
                        string[] arr_res_id = tab_value_str.Split('|');
                        if (arr_res_id.Length < 3)
                        {
                            continue;
                        }
                        //取得体力兑换价格
                        exchangeGold.buyPhysicalMoney = LJStringConverter.StringToValue<ushort>(arr_res_id[1]);
                        exchangeGold.physical = LJStringConverter.StringToValue<ushort>(arr_res_id[2]);
                        // Listeners are told only when a usable tab was found. A missing or short
                        // setting updates the count but sends no callback.
                        if (LJUIDataMain.Instance.buyPhysicalCb != null)
                        {
                            LJUIDataMain.Instance.buyPhysicalCb(this);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// The first fill after the readiness check. It sets the count and next price the same way
        /// OnChangeCharInfo does, but never calls buyPhysicalCb.
        /// </summary>
        void  OnGetCharInfo()
        {
            LJUIDataExchangeGold exchangeGold = LJUIDataExchangeGold.Instance;

            // Must come before the loop. OnBuyPhysical and OnChangeCharInfo iterate this list
            // later.
            exchangeGold.exchangeItems = playerMe.exchangeItems;
            foreach (LJDtPlayerMe.LJExchangeItem item in exchangeGold.exchangeItems)
            {
                if (item.Type == LJExchangeMoneyTypeEnum.Diamond2XDL)
                {
                    exchangeGold.buyPhysicalTime = item.ExchangeTimes;
                    LJDtPNumberSettingTab p_tab = numCfg.GetTab((exchangeGold.buyPhysicalTime + 1)) as LJDtPNumberSettingTab;
                    if (p_tab != null)
                    {

                        string tab_value_str = p_tab.ExchangePhysical;
                        string[] arr_res_id = tab_value_str.Split('|');
                        if (arr_res_id.Length < 3)
                        {
                            continue;
                        }
                        //取得体力兑换价格
                        exchangeGold.buyPhysicalMoney = LJStringConverter.StringToValue<ushort>(arr_res_id[1]);
                        exchangeGold.physical = LJStringConverter.StringToValue<ushort>(arr_res_id[2]);
                    }
                }
            }
        }
    }
}
