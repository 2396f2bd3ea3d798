/*
 * Runs the daily sign-in window. Initial asks the data layer for the equipment, hero and item
 * configs and registers OnSignChange on player data; each PanelShow re-queries the player.
 * OnDataQuery caches each reply, and once all four are present and month awards exist, it calls
 * OnGetSignItem once. That call fills LJUIDataSign.Instance.signList for the current month and
 * hands it to the panel. Clicking a day sends a sign operation, offers a VIP dialog, or opens the
 * tips window. The sign result comes back through OnSignChange, which refreshes the panel and
 * opens the gain window.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{

    //每日签到
    public class LJUILogicSign : LJUILogic
    {
        private LJUIPanelSign signPanel;       //签到界面
        private LJDtPItemCfg itemCfg;
        private LJDtEquipCfg equipCfg;
        private LJDtHeroCfg heroCfg;
        private LJDtPlayerMe playerMe;

        /// <summary>
        /// Set by OnGetSignItem and reset in Initial, so later OnDataQuery replies (such as each
        /// PanelShow re-query) do not rebuild the list; RefreshLayout bypasses this flag.
        /// </summary>
        private bool IsShowEnd = false;
        public LJUILogicSign(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                // Direct cast: a panel of another type throws InvalidCastException here.
                signPanel = (LJUIPanelSign)Panel;
                // 接受面板消息
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // 请求配置数据
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJDtQueryParam[] { new LJData.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJDtQueryParam[] { new LJData.QPAll() }));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJDtQueryParam[] { new LJData.QPAll() }));
                // 注册签到数据变化
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnSignChange));
                IsShowEnd = false;
                return true;
            }
            return false;
        }

        #region 消息接受处理
        // 处理面板消息
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)//处理面板基本消息
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else//处理面板自定义消息
            {
                if (obj is string)
                {
                    string strBtnName = (string)obj;
                    // Strings that match none of the known event names fall through and are
                    // ignored.
                    if (strBtnName.CompareTo("CloseBtnClickEvent") == 0)
                    {
                        OnCloseBtnClick();
                    }
                    else if (strBtnName.CompareTo("ItemClickEvent") == 0)
                    {
                        OnItemClick();
                    }
                    //帮助信息点击事件
                    else if (strBtnName.CompareTo("SignInfoBtnClickEvent") == 0)
                    {
                        OnSignInfoBtnClick();
                    }
                    else if (strBtnName.CompareTo("RefreshLayout") == 0)
                    {
                        // Rebuilds even when IsShowEnd is set, and it dereferences playerMe and
                        // the three configs, so it needs all queries answered first.
                        OnGetSignItem();
                    }
                }
            }
        }
        //处理面板基本消息
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtQueryParam[] { new LJDtPlayer.QPBase() }));
                    break;
                // Removes the change handler added in Initial so a destroyed panel stops receiving
                // sign results.
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnSignChange));
                    break;
            }
        }

        //数据模型请求响应
        private void OnDataQuery(LJData data)
        {
            // Separate ifs rather than else-if, so an object is stored in every field whose type
            // it matches.
            if (data is LJDtPlayerMe)
            {
                this.playerMe = data as LJDtPlayerMe;
            }
            if (data is LJDtHeroCfg)
            {
                this.heroCfg = data as LJDtHeroCfg;
            }
            if (data is LJDtPItemCfg)
            {
                this.itemCfg = data as LJDtPItemCfg;
            }
            if (data is LJDtEquipCfg)
            {
                this.equipCfg = data as LJDtEquipCfg;
            }
            if (null != playerMe && null != heroCfg && null != itemCfg && null != equipCfg)
            {
                // If month awards are still empty when the last reply lands, nothing is built
                // until RefreshLayout or another query reply arrives.
                if (!IsShowEnd && LJUIDataSign.Instance.orgSignData.Count > 0)
                {
                    OnGetSignItem();
                }
            }
        }

        //获得签到信息
        private void OnGetSignItem()
        {
            IsShowEnd = true;
            LJUIDataSign data = LJUIDataSign.Instance;
            data.signinTimes = playerMe.SigninTimes;
            data.lastSigninTime = playerMe.LastSigninTime;
            data.vipLevel = (int)playerMe.VipLevel;
            data.signinDouble = playerMe.SigninDouble;
            data.signList.Clear();

            // Month and day count come from shifted time: at 02:00 on 1 March server time, dtNow
            // falls on the last day of February at 21:00, so February's table and day count are
            // used.
            DateTime dtNow = LJTime.ServerTime.AddHours(-5);
            // This test uses the unshifted day. It zeroes only the UI copy of signinTimes, and
            // only once refreshTime (set by OnSignChange) is non-null and already passed.
            if (LJTime.ServerTime.Day == 1)
            {
                if (data.refreshTime != null && LJTime.ServerTime > data.refreshTime.Value)
                {
                    data.signinTimes = 0;
                }
            }

            //当月月份天数
            int Days = DateTime.DaysInMonth(dtNow.Year, dtNow.Month);
            // Days without a table row are skipped, so after a gap a list index plus one no longer
            // equals the day number.
            for (int i = 1; i <= Days; i++)
            {
                LJDtSignTab tab = LJUIDataSign.Instance.GetAwardItem(dtNow.Month, i);
                if (null == tab)
                {
                    continue;
                }
                SignItem item = new SignItem();
                item.SignTime = tab.SignTime;
                item.AwardID = tab.AwardID;
                item.AwardType = tab.AwardType;
                item.AwardNum = tab.AwardNum;
                item.DoubleLevel = tab.DoubleLevel;

                //查找是否是装备
                LJDtEquipTab equiptab = equipCfg.GetTab(item.AwardID) as LJDtEquipTab;
                if (null != equiptab)
                {
                    item.IconId = equiptab.IconResId;
                    item.ItemQuality = equiptab.Quality;
                    item.AwardName = equiptab.Name;
                    item.AwardDesc = equiptab.Desc;
                    item.AwardMoney = equiptab.SellMoneys;
                    item.AwardReqLevel = equiptab.EquipLevel;
                }
                //查找是否是道具
                LJDtPItemTab itemtab = itemCfg.GetTab(item.AwardID) as LJDtPItemTab;
                if (null != itemtab)
                {
                    item.IconId = itemtab.IconResId;
                    item.IconType = itemtab.Type;
                    item.ItemQuality = itemtab.Quality;
                    item.AwardName = itemtab.Name;
                    item.AwardDesc = itemtab.Desc;
                    item.AwardMoney = itemtab.SellMoneys;
                    item.AwardReqLevel = (ushort)itemtab.Level;
                }

                //查找是否是英雄
                LJDtHeroTab herotab = heroCfg.GetTab(item.AwardID) as LJDtHeroTab;
                if (null != herotab)
                {
                    item.IconId = herotab.IconResId;
                    item.AwardName = herotab.Name;
                }

                // AwardType is reinterpreted numerically; a value with no named member stays as
                // its raw number.
                item.signIconType = (DropGoodTypeEnum)item.AwardType;
                data.signList.Add(item);
            }
            //设置显示
            signPanel.SetData(LJUIDataSign.Instance);
        }
        private void OnItemClick()
        {

            // Guards against the -1 default and against an index left over from a longer list
            // before a rebuild.
            if (LJUIDataSign.Instance.itemIndex >= 0 && LJUIDataSign.Instance.itemIndex < LJUIDataSign.Instance.signList.Count)
            {
                SignItem item = LJUIDataSign.Instance.signList[LJUIDataSign.Instance.itemIndex];

                if (item.canSign)
                {
                    // 发送请求签到的消息
                    LJDtPlayerMe.OPSign op = new LJDtPlayerMe.OPSign();
                    // Sign count sent is the index plus one: itemIndex 4 requests sign number 5.
                    op.SignTimes = LJUIDataSign.Instance.itemIndex + 1;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
                }
                else if (item.needPay)
                {
                    // The choice is not read from obj; OnCallBackDialogSign checks
                    // LJUIDataDialog.Instance.operate.
                    LJUIUtils.Instance.ShowUIDialog(
                        LJUIUtils.Instance.GetString("NeedPaid"),
                        LJUIUtils.Instance.GetString("Yes"),
                        LJUIUtils.Instance.GetString("No"),
                        DialogStyle.OK_CLOSE,
                        OnCallBackDialogSign,
                        false);
                }
                else
                {
                    // A day that can be neither signed nor paid opens the tips window instead,
                    // with ShowCanEquipHeros cleared before the show message.
                    LJUIDataMap.Instance.showTips = tipsType.SignTips;
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = true;
                    // 显示可穿戴装备英雄
                    LJUIDataSign.Instance.ShowCanEquipHeros = false; // 设置标记
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUISignTips, arg));

                }

            }
        }


        private void OnCallBackDialogSign(object obj)
        {
            // Only OK opens the VIP window; any other choice just closes the dialog.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIVip, arg));
            }
        }

        /// <summary>
        /// Data that is not LJDtPlayerMe is ignored. A single change list can carry both a sign
        /// result and a refresh-time notice, and each is handled on its own.
        /// </summary>
        private void OnSignChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe userMe = data as LJDtPlayerMe;
            if (null != userMe)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPSignRes)
                    {
                        // Copies only the counters; signList is not rebuilt, so SetData shows the
                        // items from the last OnGetSignItem.
                        LJUIDataSign.Instance.lastSigninTime = userMe.LastSigninTime;
                        LJUIDataSign.Instance.signinDouble = userMe.SigninDouble;
                        LJUIDataSign.Instance.signinTimes = userMe.SigninTimes;
                        LJUIDataSign.Instance.vipLevel = (int)userMe.VipLevel;

                        signPanel.SetData(LJUIDataSign.Instance);

                        LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                        arg.IsModel = true;
                        arg.IsCloseAuto = false;
                        // 发送消息显示物品获得界面
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUISignGain, arg));
                    }
                    if (param is LJDtPlayerMe.OPRefreshTimeChangeNotice)
                    {
                        // Stored for the day-1 reset check in OnGetSignItem.
                        LJUIDataSign.Instance.refreshTime = ((LJDtPlayerMe.OPRefreshTimeChangeNotice)param).RefreshTime;
                    }
                }
            }
        }

        // 响应关闭按钮
        private void OnCloseBtnClick()
        {
            // 发送隐藏签到窗口消息
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISign));
        }

        /// <summary>
        /// 点击签到信息按钮
        /// </summary>
        private void OnSignInfoBtnClick()
        {
            // 显示帮助信息面板
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.SignTips;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUITipsInfo, arg));
        }


        #endregion
    }
}
