/*
 * Shows the players that can be plundered for the currently selected material fragment, along with
 * stamina, plunder-item and shield counts, and leads the player into a fight. IntialValues wires
 * the widgets and sends four data queries. Each reply lands in OnDataQuery, which caches it and
 * calls FillData once all four caches are non-null. The robable list for each fragment is kept in
 * the shared LJUIDataExclusiveEquip.Instance.RobableInfos dictionary, keyed by
 * clickMaterialFragmentId; its Refresh flag decides whether a server reply replaces the cached
 * list. OnUpdate derives CanRefresh from RefreshPlunderPlayerTime to gate the manual refresh.
 * OnDataChange, registered at init and removed in Destroy, keeps the labels and cached player
 * fields current.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 选英雄大厅、掠夺战斗选择英雄
    /// </summary>
    public class LJUIPanelPlunderFightSelectHero : LJUIPanel
    {
        /// <summary>
        /// Holds one row per robable entry, created from the Item template; rows are looked up by
        /// Item plus the row index.
        /// </summary>
        private LJUIScrollist scrollist;
        private LJUIButton closeBtn;
        private LJUIButton freshBtn;
        //掠夺防御按钮
        public LJUIButton btndDefense;

        private LJUILabel labelDefense;
        //体力价格
        private LJUILabel labelEnergyPrice;
        //掠夺货币，也就是加体力的道具旗帜
        private LJUILabel labelMoneyQuantity;
        private LJUILabel labelDefenseCountdown;
        private LJUILabel labelCountDownTime;
        private LJUILabel labelRefurbishTime;
        //防御盾道具数量
        private LJUILabel labelShieldTime;

        /// <summary>
        /// The four data objects below are filled by OnDataQuery; FillData runs only once all four
        /// are non-null, and most handlers read playerMe or itemCfg without checking it.
        /// </summary>
        private LJDtHeroCfg heroCfg;
        private LJDtPlayerMe playerMe;
        private LJDtPItemCfg itemCfg;
        private LJDtPlunder plunder;
        public List<LJRobableInfo> RobableInfos;
        /// <summary>
        /// Template name for the list rows, and also the prefix of each row's widget name: the row
        /// at index 2 is "LJUISelectEnemy2".
        /// </summary>
        private string Item = "LJUISelectEnemy";

        private LJUIToggleButton toggleHandMovement;
        /// <summary>
        /// Recomputed every frame by OnUpdate and consumed by OnExclusiveRefresh, so a manual
        /// refresh is accepted at most once per cooldown.
        /// </summary>
        private bool CanRefresh=false;

        public LJUIPanelPlunderFightSelectHero(int id)
            : base(id)
        {

        }
        
        /// <summary>
        /// Widget lookup and handler wiring come first; the robable cache entry is prepared before
        /// the plunder query is sent, because the query's Refresh flag depends on that entry's
        /// expiry.
        /// </summary>
        public override void IntialValues()
        {
            scrollist = FindWidget<LJUIScrollist>("LJUIPanelScrollSelectHero");
            freshBtn = FindWidget<LJUIButton>("LJUIButtonReset");
            freshBtn.AddMsgHandler(OnExclusiveRefresh);
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            closeBtn.AddMsgHandler(OnClosePanel);
            // The field is reused here, so after this line it refers to the shop-background
            // button; the close button keeps the handler it was given above.
            closeBtn = FindWidget<LJUIButton>("LJUIButtonShopBg");
            closeBtn.AddMsgHandler(OnEngraveTipsBtnClick);

            toggleHandMovement = FindWidget<LJUIToggleButton>("LJUIToggleHandMovement");
            toggleHandMovement.AddMsgHandler(OnHandMovementToggle);
            // The toggle starts from the remembered UI preference.
            toggleHandMovement.SetToggleState(LJUIDataExclusiveEquip.Instance.IsAutoWarUI);

            labelShieldTime = FindWidget<LJUILabel>("LJUILabelShieldTimeWhite");
            labelDefense = FindWidget<LJUILabel>("LJUILabelAbsoluteDefenseIng");
            labelEnergyPrice = FindWidget<LJUILabel>("LJUILabelQuantityNew");
            labelMoneyQuantity = FindWidget<LJUILabel>("LJUILabelMoneyDergeeQuantity");
            labelDefenseCountdown = FindWidget<LJUILabel>("LJUILabelCountDownNew");
            labelCountDownTime = FindWidget<LJUILabel>("LJUILabelAbsoluteRestNew");
            labelRefurbishTime = FindWidget<LJUILabel>("LJUILabelRefurbishTime");

            // The same field is reused for five buttons. The two shop-add buttons open the bazaar
            // dialog for the defend item, the next two open it for the plunder consume item, and
            // the shield group offers to use a shield. After init the field holds the last button.
            btndDefense = FindWidget<LJUIButton>("LJUIButtonShopAdd");
            btndDefense.AddMsgHandler(OnOpenDefense);
            btndDefense = FindWidget<LJUIButton>("LJUIButtonShopAddNew");
            btndDefense.AddMsgHandler(OnOpenDefense);
            btndDefense = FindWidget<LJUIButton>("LJUIButtonShieldChapter");
            btndDefense.AddMsgHandler(OnOpenRobConsumeItem);
            btndDefense = FindWidget<LJUIButton>("LJUIButtonDefenseShopAdd");
            btndDefense.AddMsgHandler(OnOpenRobConsumeItem);
            btndDefense = FindWidget<LJUIButton>("LJUIButtonDefenseShieldGroup");
            btndDefense.AddMsgHandler(OnOpenDefenseShield);

            // Copies the UI preference into the flag used for fighting, so both start out equal
            // when the panel opens.
            LJUIDataExclusiveEquip.Instance.IsAutoWar =LJUIDataExclusiveEquip.Instance.IsAutoWarUI;

            LJDtPlunder.QPExclusiveRefresh qPExclusiveRefresh = new LJDtPlunder.QPExclusiveRefresh();
            qPExclusiveRefresh.MaterialId = LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId;
            // The dictionary is created lazily; ExclusiveRefresh, FillData and OnPlunderFightClick
            // index it without a null check and so depend on this step.
            if (LJUIDataExclusiveEquip.Instance.RobableInfos == null)
            {
                LJUIDataExclusiveEquip.Instance.RobableInfos = new Dictionary<int, LJUIDataExclusiveEquip.PlunderRobable>();
            }
            LJUIDataExclusiveEquip.PlunderRobable robable = null;
            // Reuses the cache entry for this fragment, or creates an empty one and stores it
            // under the fragment id.
            if (LJUIDataExclusiveEquip.Instance.RobableInfos.ContainsKey(LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId))
            {
                robable = LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId];
            }
            else
            {
                robable = new LJUIDataExclusiveEquip.PlunderRobable();
                robable.RobableInfos = new List<LJRobableInfo>();
                robable.MaterialFragmentID = LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId;
                LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId] = robable;
            }
            // The cached list has expired: Refresh marks it so FillData replaces it with the
            // server reply, and the next expiry is set RefreshTime minutes ahead; with RefreshTime
            // 30 at server time T, the list stays cached until T + 30 minutes.
            if (robable.RefreshTime < LJTime.ServerTime)
            {
                robable.Refresh = true;
                robable.RefreshTime = LJTime.ServerTime.AddMinutes(LJUIUtils.Instance.GetGameMasterTab().RefreshTime);
                qPExclusiveRefresh.Refresh = true;
            }
            else
            {
                // The cache is still valid, so FillData keeps showing the stored list even though
                // plunder data still arrives.
                robable.Refresh = false;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtPlunder, OnDataQuery, qPExclusiveRefresh));

            // Subscribes to player changes for the lifetime of the panel; Destroy sends the
            // matching removal.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(
                LJDataGlobal.IdDtPlayerMe, OnDataChange));

            //获取物品配置表，用于获取道具的等级以确定出物品配置
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));

            //获取玩家数据,获取体力、货币。
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));

            //获取英雄配置表
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJData.QPAll()));
        }

        /// <summary>
        /// Writes both flags, so the fight setting and the remembered UI preference stay equal.
        /// </summary>
        private void OnHandMovementToggle(object obj)
        {
            bool isAutoWar = toggleHandMovement.GetToggleState();
            LJUIDataExclusiveEquip.Instance.IsAutoWar = isAutoWar;
            LJUIDataExclusiveEquip.Instance.IsAutoWarUI = isAutoWar;
        }

        /// <summary>
        /// Offers to go to the bazaar; OK opens the shop through OnCallBackDialogGotoShop. It
        /// expects itemCfg to have been set by OnDataQuery.
        /// </summary>
        private void OnOpenDefense(object obj)
        {
            string itemName = string.Empty;
            LJDtPItemTab tab = itemCfg.GetTab(LJUIUtils.Instance.GetGameMasterTab().DefendItemId) as LJDtPItemTab;
            if (tab != null)
            {
                itemName = tab.Name;
            }
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoBazaar"),
                LJUIUtils.Instance.GetString("Yes"),LJUIUtils.Instance.GetString("No"),
                DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGotoShop));
        }

        /// <summary>
        /// Same bazaar prompt as OnOpenDefense, but the item looked up is the plunder consume item.
        /// </summary>
        private void OnOpenRobConsumeItem(object obj)
        {
            string itemName = string.Empty;
            LJDtPItemTab tab = itemCfg.GetTab(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId) as LJDtPItemTab;
            if (tab != null)
            {
                itemName = tab.Name;
            }
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoBazaar"),
                LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGotoShop));
        }

        /// <summary>
        /// Refuses while the protection period still runs. Otherwise it asks whether to use a
        /// shield, showing the shield's name and count, and does nothing at all when the player
        /// owns none.
        /// </summary>
        private void OnOpenDefenseShield(object obj)
        {
            if (playerMe.DefendEndTime > LJTime.ServerTime)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(183);//您已经在保护期内
                return;
            }
            string  itemName = string.Empty;
            LJDtPItemTab tab = itemCfg.GetTab(LJUIUtils.Instance.GetGameMasterTab().DefendItemId) as LJDtPItemTab;
            if (tab != null)
            {
                itemName = tab.Name;
            }
            // A shield that is not in the bag counts as zero, which suppresses the dialog below.
            LJDtBagItem item = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().DefendItemId);
            int number = 0;
            if (item != null)
            {
                number = item.Number;
            }
            if (number != 0)
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("UsePlunderShield", new string[] { itemName, number.ToString() }),
                LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogOpenDefend));
            }
        }

        /// <summary>
        /// Reads the answer from the shared dialog data. On OK it asks the server to open
        /// protection; the new end time comes back through OnDataChange as an
        /// OPExclusiveOpenDefendNotice.
        /// </summary>
        private void OnCallBackDialogOpenDefend(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJDtPlayerMe.OPExclusiveOpenDefend opExclusiveOpenDefend = new LJDtPlayerMe.OPExclusiveOpenDefend();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(
                            LJDataGlobal.IdDtPlayerMe, opExclusiveOpenDefend));
            }
        }


        /// <summary>
        /// Accepts a click only when the cooldown has passed. It starts a new cooldown RefreshCD
        /// seconds ahead (RefreshCD 60 blocks clicks for the next 60 seconds of server time) and
        /// clears CanRefresh at once, so a second click in the same frame does nothing.
        /// </summary>
        private void OnExclusiveRefresh(object obj)
        {
            if (CanRefresh)
            {
                LJUIDataExclusiveEquip.Instance.RefreshPlunderPlayerTime = 
                    LJTime.ServerTime.AddSeconds(LJUIUtils.Instance.GetGameMasterTab().RefreshCD);
                CanRefresh = false;
                ExclusiveRefresh();
            }
        }

        private void OnClosePanel(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Toggles the engrave tips panel, using EngraveTipShow to decide whether to hide it or
        /// show it.
        /// </summary>
        private void OnEngraveTipsBtnClick(object obj)
        {
            if (LJUIDataEngraveTip.Instance.EngraveTipShow)
            {
                LJUIDataEngraveTip.Instance.EngraveTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIEngraveTips));
            }
            else
            {
                // Shows the tips non-modally and without auto close, so they stay open until
                // toggled off again.
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg(); ;
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIEngraveTips, arg));
            }
        }

        /// <summary>
        /// Forces a server refresh whatever the cache expiry says. An existing entry is marked for
        /// replacement and gets a new expiry; a missing entry is created with an empty list.
        /// </summary>
        private void ExclusiveRefresh()
        {
            LJUIDataExclusiveEquip.PlunderRobable robable = null;
            if (LJUIDataExclusiveEquip.Instance.RobableInfos.ContainsKey(LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId))
            {
                robable = LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId];
                robable.Refresh = true;
                robable.RefreshTime = LJTime.ServerTime.AddMinutes(LJUIUtils.Instance.GetGameMasterTab().RefreshTime);
            }
            else
            {
                robable = new LJUIDataExclusiveEquip.PlunderRobable();
                robable.RobableInfos = new List<LJRobableInfo>();
                robable.MaterialFragmentID = LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId;
                LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId] = robable;
            }
            LJDtPlunder.QPExclusiveRefresh qPExclusiveRefresh = new LJDtPlunder.QPExclusiveRefresh();
            qPExclusiveRefresh.MaterialId = LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId;
            // Refresh true asks the server for a new set of opponents rather than the current one.
            qPExclusiveRefresh.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(
                LJDataGlobal.IdDtPlunder, OnDataQuery, qPExclusiveRefresh));
        }

        /// <summary>
        /// Resets scrolling only when the list is shown; FillData hides it when there is no robable
        /// data.
        /// </summary>
        public override void OnPanelShow()
        {
            if (scrollist.Visible)
            {
                scrollist.ResetPosition();
                scrollist.RefreshLayout();
            }
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            SetPanelDepth(61);
        }

        /// <summary>
        /// Runs on every completed query, including later refresh replies. Labels are filled first,
        /// so they update even when the list stays hidden.
        /// </summary>
        private void FillData()
        {
            // Shown as "current/max", for example "25/60".
            labelEnergyPrice.SetText(playerMe.StaminaPoint+"/"+playerMe.StaminaPointMax, 0);
            LJDtBagItem itemMoney = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId);
            if (itemMoney != null)
            {
                labelMoneyQuantity.SetText(itemMoney.Number.ToString(), 0);
            }
            else
            {
                labelMoneyQuantity.SetText("0", 0);
            }
            itemMoney = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().DefendItemId);
            if (itemMoney != null)
            {
                labelShieldTime.SetText(itemMoney.Number.ToString(), 0);
            }
            else
            {
                labelShieldTime.SetText("0", 0);
            }
            // No robable data: hides the list and stops, leaving the cache untouched.
            if (plunder.RobableInfos == null)
            {
                scrollist.Visible = false;
                return;
            }
            int robablePlayerIndex = 0;
            // Clears before CreateItems, so row names restart at Item + 0 on every fill.
            scrollist.ClearItem();
            scrollist.ResetPosition();
            scrollist.Visible = true;
            LJUIDataExclusiveEquip.PlunderRobable robable = null;
            // Picks the list to show: an entry marked Refresh takes the new server list, an
            // unmarked entry keeps its cached list, and a missing entry is created holding the
            // server list.
            if (LJUIDataExclusiveEquip.Instance.RobableInfos.ContainsKey(LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId))
            {
                robable = LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId];
                if (robable.Refresh)
                {
                    robable.RobableInfos = plunder.RobableInfos;
                }
            }
            else
            {
                robable = new LJUIDataExclusiveEquip.PlunderRobable();
                robable.MaterialFragmentID = LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId;
                LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId] = robable;
                robable.RobableInfos = plunder.RobableInfos;
            }
            // One row per cached entry, null entries included; rows are filled from row 0 by
            // robablePlayerIndex, which advances only for drawn entries.
            scrollist.CreateItems(robable.RobableInfos.Count, Item);
            // Total FightPower of all the player's heroes, compared with each opponent's fight
            // value below.
            float heroSumPower = 0;
            for (int i = 0; i < playerMe.Heros.Count; i++)
            {
                heroSumPower = heroSumPower + playerMe.Heros[i].FightPower;
            }
            int quality = 0;
            // Quality of the clicked fragment's item; it stays 0 when the item config has no tab
            // for it, which shows no robot tip.
            LJDtPItemTab tab = itemCfg.GetTab(LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId) as LJDtPItemTab;
            if (tab != null)
            {
                quality = tab.Quality;
            }
            //加载表格里的人物
            for (int i = 0; i < robable.RobableInfos.Count; i++)
            {
                LJRobableInfo robablePlayer = robable.RobableInfos[i];
                if(robablePlayer==null)
                {
                    continue;
                }
                // The opponent's level, name and fight value come from the parsed WarCharInfo
                // string, while the icon comes straight from the robable entry.
                LJParsePlayer parsePlayer = LJStringConvertPlayer.Parse(robablePlayer.WarCharInfo) as LJParsePlayer;
                LJUIImage heroIcom=scrollist.FindWidget<LJUIImage>(Item +robablePlayerIndex,"LJUIheadPortraitHeroIcon");
                LJUILabel heroLevel=scrollist.FindWidget<LJUILabel>(Item +robablePlayerIndex,"LJUILabelEnemyHeroLevel");
                LJUILabel heroName = scrollist.FindWidget<LJUILabel>(Item + robablePlayerIndex,"LJUILabelEnemyName");
                LJUILabel heroPower=scrollist.FindWidget<LJUILabel>(Item +robablePlayerIndex,"LJUILabelEnemySwordPrice");

                LJUILabel tips0 = scrollist.FindWidget<LJUILabel>(Item + robablePlayerIndex, "LJUILabelClearLowProbability");   
                LJUILabel tips1 = scrollist.FindWidget<LJUILabel>(Item +robablePlayerIndex,"LJUILabelLowProbability");
                LJUILabel tips2 = scrollist.FindWidget<LJUILabel>(Item +robablePlayerIndex,"LJUILabelCentreProbability");
                LJUILabel tips3 = scrollist.FindWidget<LJUILabel>(Item +robablePlayerIndex,"LJUILabelTallProbability");
                LJUIButton fightButton = scrollist.FindWidget<LJUIButton>(Item + robablePlayerIndex, "LJUIButtonRankReset");
                // userData carries the opponent's Index as a string; OnPlunderFightClick parses it
                // back to find the opponent.
                fightButton.AddMsgHandler(OnPlunderFightClick);
                fightButton.userData = robablePlayer.Index.ToString();
                heroIcom.SetIcon(robablePlayer.Icon); 
                heroLevel.SetText(parsePlayer.Player.Level.ToString(), 0);
                heroName.SetText(parsePlayer.Player.CharName, 0);
                heroPower.SetText(parsePlayer.Player.FighteValue.ToString(), 0);

                // All four tips are hidden first, so at most one of them ends up visible per row.
                tips1.Visible = false;
                tips2.Visible = false;
                tips3.Visible = false;
                tips0.Visible = false;
                // Own power divided by the opponent's. For robots only the fragment quality
                // matters: quality 3 or 4 shows tips1, quality 5 shows tips0, and any other
                // quality shows nothing. For real players, 12000/10000 = 1.2 shows tips2,
                // 9000/10000 = 0.9 shows tips3, and exactly 1.05 shows neither.
                float percent = heroSumPower / robablePlayer.FightValue;
                if (robablePlayer.IsRobot)
                {
                    if (quality == 3 || quality == 4)
                    {
                        tips1.Visible = true;
                    }
                    if (quality == 5)
                    {
                        tips0.Visible = true;
                    }
                }
                else
                {
                    if (percent > 1.05)
                    {
                        tips2.Visible = true;
                    }
                    else if (percent < 1.05)
                    {
                        tips3.Visible = true;
                    }
                }
                
                robablePlayerIndex++;

            }

        }
        /// <summary>
        /// Returns true without checking anything.
        /// </summary>
        private bool CheckOpenTime()
        {
           return true;
        }

        /// <summary>
        /// While the cooldown end lies at or after server time, refresh is blocked; once server
        /// time passes it, refresh is allowed again.
        /// </summary>
        public override void OnUpdate() 
        {
            if (LJUIDataExclusiveEquip.Instance.RefreshPlunderPlayerTime >= LJTime.ServerTime)
            {
                if (CanRefresh)
                {
                    CanRefresh = false;
                }
            }
            else
            {
                if (!CanRefresh)
                {
                    CanRefresh = true;
                }
            }
        }

        /// <summary>
        /// Caches each reply by its type. Whichever of the four arrives last triggers the first
        /// FillData, and any later reply fills the panel again with the updated data.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
            if (data is LJDtPlunder)
            {
                plunder = data as LJDtPlunder;
            }
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }
            if (heroCfg != null && playerMe != null && plunder!=null&&itemCfg!=null)
            {
                FillData();
            }
        }
        /// <summary>
        /// Returns false only when the base class refuses to show the panel.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remembers which opponent was chosen. While the player's own protection is active and the
        /// target is a real player rather than a robot, it first asks to drop the protection;
        /// otherwise it goes straight to the stamina checks.
        /// </summary>
        private void OnPlunderFightClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            LJUIDataExclusiveEquip.Instance.Index = int.Parse(btn.userData);
            if (playerMe.DefendEndTime >= LJTime.ServerTime)
            {
                LJUIDataExclusiveEquip.PlunderRobable robable = null;
                if (LJUIDataExclusiveEquip.Instance.RobableInfos.ContainsKey(LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId))
                {
                    robable = LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId];
                    for (int i = 0; i < robable.RobableInfos.Count; i++)
                    {
                        LJRobableInfo robablePlayer = robable.RobableInfos[i];
                        if (robablePlayer == null)
                        {
                            continue;
                        }
                        if (robablePlayer.Index == LJUIDataExclusiveEquip.Instance.Index && !robablePlayer.IsRobot)
                        {
                            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("ForceCancelProtect"),
                                LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                                DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogForceCancelProtect));
                            return;
                        }
                    }
                }
            }
            GoPlunderFight();
        }
        /// <summary>
        /// Needs RobConsumeStaminaPoint stamina. With cost 6, stamina 4 and two flags, it offers to
        /// use a flag; with no flags it offers the shop. Only with enough stamina does it record
        /// the fragment as MaterialChipId and open the fight selection.
        /// </summary>
        private void GoPlunderFight()
        {
            int consumeStamina = LJUIUtils.Instance.GetGameMasterTab().RobConsumeStaminaPoint;
            LJDtBagItem consumeItem = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId);
            if (consumeItem != null)
            {
                if (consumeItem.Number > 0 && playerMe.StaminaPoint < consumeStamina)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("UsePlunderFlag"),
                        LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                        DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGoPlunderFight));
                    return;
                }
                else if (consumeItem.Number <= 0 && playerMe.StaminaPoint < consumeStamina)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoShoppingBuyFlag"),
                        LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                        DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGotoShop));
                    return;
                }
            }
            else
            {
                if (playerMe.StaminaPoint < consumeStamina)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoShoppingBuyFlag"),
                        LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"),
                        DialogStyle.OK_CLOSE, new LJUIData.UICallBack(OnCallBackDialogGotoShop));
                    return;
                }
            }
            LJUIDataExclusiveEquip.Instance.MaterialChipId = LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect);
        }

        /// <summary>
        /// Confirming that protection will be dropped continues with the normal stamina checks.
        /// </summary>
        private void OnCallBackDialogForceCancelProtect(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                GoPlunderFight();
            }
        }

        /// <summary>
        /// Uses exactly one stamina item per confirmation; the new stamina arrives through
        /// OnDataChange, and the fight itself needs another click.
        /// </summary>
        private void OnCallBackDialogGoPlunderFight(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJDtPlunder.OPExclusiveUseStaminaItem opExclusiveUseStaminaItem = new LJDtPlunder.OPExclusiveUseStaminaItem();
                opExclusiveUseStaminaItem.UseNum = 1;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(
                            LJDataGlobal.IdDtPlunder, opExclusiveUseStaminaItem));
            }
        }

        private void OnCallBackDialogGotoShop(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIShop);
            }
        }

        /// <summary>
        /// Handles change notices only for LJDtPlayerMe. Besides updating labels, it writes
        /// StaminaPoint and DefendEndTime back into the data object, so later fight and shield
        /// checks see the new values.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe _playerMe = data as LJDtPlayerMe;
            if (_playerMe != null)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtPlayer.OpMoney)
                    {
                        LJDtPlayer.OpMoney opMoney = param as LJDtPlayer.OpMoney;
                        //体力
                        if (opMoney.ChangeMoney != null && labelEnergyPrice != null && labelEnergyPrice.Visible)
                        {
                            foreach (KeyValuePair<string, int> pair in opMoney.ChangeMoney)
                            {
                                // Money keys are strings, so each key is parsed and compared with
                                // the stamina money type.
                                if (int.Parse(pair.Key) == (int)LJMoneyTypeEnum.StaminaPoint)
                                {
                                    labelEnergyPrice.SetText(pair.Value.ToString()+"/"+_playerMe.StaminaPointMax, 0);
                                    _playerMe.StaminaPoint = pair.Value;
                                }
                            }
                        }
                    }
                    // A bag change re-reads both the plunder item count and the shield count,
                    // showing 0 when an item is gone.
                    if (param is LJDtPlayerMe.OPBagChangeNotice)
                    {
                        LJDtBagItem itemMoney = _playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId);
                        if (itemMoney != null && labelMoneyQuantity != null && labelMoneyQuantity.Visible)
                        {
                            labelMoneyQuantity.SetText(itemMoney.Number.ToString(), 0);
                        }
                        if (itemMoney == null && labelMoneyQuantity != null && labelMoneyQuantity.Visible)
                        {
                            labelMoneyQuantity.SetText("0", 0);
                        }
                        itemMoney = _playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().DefendItemId);
                        if(labelShieldTime!=null)
                        {
                            if (itemMoney != null)
                            {
                                labelShieldTime.SetText(itemMoney.Number.ToString(), 0);
                            }
                            else
                            {
                                labelShieldTime.SetText("0", 0);
                            }
                        }

                    }
                    if (param is LJDtPlayer.OPChangeStaminaPointRes)
                    {
                        LJDtPlayer.OPChangeStaminaPointRes _op = param as LJDtPlayer.OPChangeStaminaPointRes;
                        if (labelEnergyPrice != null && labelEnergyPrice.Visible)
                        {
                            labelEnergyPrice.SetText(_op.StaminaPoint.ToString()+"/"+_playerMe.StaminaPointMax, 0);
                        }
                        // Unlike the money notice, this stores the stamina value even when the
                        // label is hidden.
                        _playerMe.StaminaPoint = _op.StaminaPoint;
                    }
                    // Both this notice and the open-defend notice below set the protection end
                    // time that OnOpenDefenseShield and OnPlunderFightClick compare with server
                    // time.
                    if (param is LJDtPlayerMe.OPUpdateDefendEndTime)
                    {
                        LJDtPlayerMe.OPUpdateDefendEndTime _op = param as LJDtPlayerMe.OPUpdateDefendEndTime;
                         _playerMe.DefendEndTime = _op.DefendEndTime;
                    }
                    if (param is LJDtPlayerMe.OPExclusiveOpenDefendNotice)
                    {
                        LJDtPlayerMe.OPExclusiveOpenDefendNotice _op = param as LJDtPlayerMe.OPExclusiveOpenDefendNotice;
                        _playerMe.DefendEndTime = _op.DefendEndTime;
                    }
                }
            }
        }

        /// <summary>
        /// If the scale animation has not finished, it only sets delayDestroy and returns.
        /// Otherwise it removes the change handler added in IntialValues and drops all references.
        /// The shared robable dictionary is not cleared, so cached lists and their expiry times
        /// remain after the panel is destroyed.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(
                LJDataGlobal.IdDtPlayerMe, OnDataChange));
            closeBtn = null;
            freshBtn = null;
            heroCfg = null;
            playerMe = null;
            itemCfg = null;
            plunder = null;
            labelDefense = null;
            labelEnergyPrice = null;
            labelMoneyQuantity = null;
            labelDefenseCountdown = null;
            labelCountDownTime = null;
            labelRefurbishTime = null;
            labelShieldTime = null;
            toggleHandMovement = null;
            if (scrollist != null)
            {
                scrollist.ClearItem();
            }
            scrollist = null;
            if (RobableInfos != null)
            {
                RobableInfos.Clear();
            }
            RobableInfos = null;
            base.Destroy();
        }
    }
}
