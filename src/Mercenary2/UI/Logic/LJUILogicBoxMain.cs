/*
 * Drives the box-draw panel. Initialisation queries five config tables and subscribes to changes
 * of the player record; OnDataQueried marks the logic ready once all five have arrived and copies
 * box prices into the shared LJUIDataBox singleton. Showing the panel, at once or deferred until
 * the configs are ready, loads the player record and rebuilds the per-box UI data from it. Button
 * commands check funds and resource downloads before sending a draw operation. Draw notices update
 * the box data, bump saved draw counters and open the reward panel, and destroying the panel
 * clears the cached state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic {

/// <summary>
/// Panel logic bound to an LJUIPanelBoxMain; the view state it builds goes into
/// LJUIDataBox.Instance, which the panel receives through SetData.
/// </summary>
public class LJUILogicBoxMain : LJUILogic {
    private LJUIPanelBoxMain boxPanel;
    private LJDtBoxCfg boxCfg;
    /// <summary>
    /// Player record, set only in OnDataQueriedOk; while it is null every buy handler returns at
    /// once and UpdateInfo issues a fresh query.
    /// </summary>
    private LJDtPlayerMe pdt;
    private LJDtPItemCfg itemCfg;
    private LJDtEquipCfg equipCfg;
    private LJDtHeroCfg heroCfg;
    private LJDtPNumberSettingCfg numCfg;
    /// <summary>
    /// Set once all five config tables have been received; PanelDestory does not clear it.
    /// </summary>
    private bool isDataOk = false;
    /// <summary>
    /// Records a PanelShow that came before the configs, so OnDataQueried can run UpdateInfo when
    /// the last table arrives.
    /// </summary>
    private bool isDelayShow = false;

    public LJUILogicBoxMain(byte id, LJUIPanel panel)
        : base(id, panel) {
    }

    protected override bool Initial() {
        if (!base.Initial()) {
            return false;
        }

        // The cast throws InvalidCastException unless the panel given to the constructor is an
        // LJUIPanelBoxMain.
        boxPanel = (LJUIPanelBoxMain)Panel;
        Panel.AddMsgHandler(OnPanelMsgHandler);

        // Each query names OnDataQueried as its callback, so the five answers can come back in any
        // order and are sorted by type there.
        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtQuery(LJDataGlobal.IdDtCfgBox, OnDataQueried, new LJData.QPAll()));

        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQueried, new LJData.QPAll()));

        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQueried, new LJData.QPAll()));

        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQueried, new LJData.QPAll()));

        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtQuery(LJDataGlobal.IdDtCfgNumber, OnDataQueried, new LJData.QPAll()));

        // Subscribes to player-record changes; the matching removal is sent on PanelDestory.
        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));

        return true;
    }

    /// <summary>
    /// Stores each answer in the field that matches its runtime type; data of any other type stores
    /// nothing but still runs the readiness check below.
    /// </summary>
    private void OnDataQueried(LJData data) {

        if (data is LJDtBoxCfg) {
        boxCfg = data as LJDtBoxCfg;
        }

        else if (data is LJDtPItemCfg)
        {
        itemCfg = data as LJDtPItemCfg;
        }
        else if (data is LJDtEquipCfg)
        {
        equipCfg = data as LJDtEquipCfg;
        }
        else if (data is LJDtHeroCfg)
        {
        heroCfg = data as LJDtHeroCfg;
        }
        else if (data is LJDtPNumberSettingCfg)
        {
        numCfg = data as LJDtPNumberSettingCfg;
        }


        // Until all five tables are present nothing more happens, so the prices and any deferred
        // show wait for the last answer.
        if (boxCfg == null || itemCfg == null || equipCfg == null || heroCfg == null || numCfg == null) 
        {
            return;
        }

        isDataOk = true;

        if (boxCfg != null)
        {
            // Index 1 of OneMoney and TenMoney holds the amount and index 0 the money type, as
            // UpdateUIData reads them; the soul box has only a single price, taken from OneMoney.
            var tab = boxCfg.GetTab((byte)LJDtBox.LJBoxTypeEnum.BoxSilver) as LJDtBoxTab;
            LJUIDataBox.Instance.SilverOneCost = (uint)tab.OneMoney[1];
            LJUIDataBox.Instance.SilverTenCost = (uint)tab.TenMoney[1];
            tab = boxCfg.GetTab((byte)LJDtBox.LJBoxTypeEnum.BoxGold) as LJDtBoxTab;
            LJUIDataBox.Instance.GoldOneCost = (uint)tab.OneMoney[1];
            LJUIDataBox.Instance.GoldTenCost = (uint)tab.TenMoney[1];
            tab = boxCfg.GetTab((byte)LJDtBox.LJBoxTypeEnum.BoxSoul) as LJDtBoxTab;
            LJUIDataBox.Instance.SoulSixCost = (uint)tab.OneMoney[1];
        }

        // Runs the show deferred because PanelShow came before the data; isDelayShow itself stays
        // set.
        if (isDelayShow) 
        {
            UpdateInfo();
        }
    }

    /// <summary>
    /// Receives either a PanelBaseMessage lifecycle value or a button command string from the
    /// panel.
    /// </summary>
    private void OnPanelMsgHandler(object obj) {
        if (obj is LJUIDefine.PanelBaseMessage) {
            LJUIDefine.PanelBaseMessage baseMsg = (LJUIDefine.PanelBaseMessage)obj;
            if (baseMsg == LJUIDefine.PanelBaseMessage.PanelShow) {
                if (!isDataOk) 
                {
                    isDelayShow = true;
                } else {
                    UpdateInfo();
                }
            }
            else if (baseMsg == LJUIDefine.PanelBaseMessage.PanelDestory) {
                // Releases the cached tables, player record and panel, and removes the change
                // handler added in Initial.
                boxCfg = null;
                pdt = null;
                itemCfg = null;
                equipCfg = null;
                heroCfg = null;
                numCfg = null;
                boxPanel = null;
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            }
            else if (baseMsg == LJUIDefine.PanelBaseMessage.PanelHide) {
            }
        }
        else if (obj is string) {
            string cmd = (string)obj;
            // CompareTo returns 0 only for equal strings; commands that match none of these are
            // ignored.
            if (cmd.CompareTo("CloseBtnClickEvent") == 0) {
                OnCloseBtnClick();
            }
            else if (cmd.CompareTo("SBuyOneClickEvent") == 0) {
                OnSBuyOneClick();
            }
            else if (cmd.CompareTo("SBuyTenClickEvent") == 0) {
                OnSBuyTenClick();
            }
            else if (cmd.CompareTo("GBuyOneClickEvent") == 0) {
                OnGBuyOneClick();
            }
            else if (cmd.CompareTo("GBuyTenClickEvent") == 0) {
                OnGBuyTenClick();
            }
            else if (cmd.CompareTo("GBuySoulClickEvent") == 0) {
                OnGBuySoulClick();
            }
        }
    }

    private void OnCloseBtnClick() {
        // Hides the panel by sending a UI message rather than closing it directly.
        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIBoxMain));
    }

    private void UpdateInfo() 
    {
        // The first show queries the player record with Refresh set; once pdt is cached, the
        // cached record is rendered again without a new query.
        if (pdt == null)
        {
            var param = new LJDtPlayerMe.QPBoxInfo();
            param.Refresh = true;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQueriedOk, param));
        }
        else
        {
            OnDataQueriedOk(pdt);
        }
    }

    /// <summary>
    /// Only LJDtPlayerMe answers are handled; UpdateUIData must rebuild LJUIDataBox.Instance.Boxes
    /// before SetData hands the singleton to the panel.
    /// </summary>
    private void OnDataQueriedOk(LJData data) {

        if (data is LJDtPlayerMe)
        {
            pdt = data as LJDtPlayerMe;
            LJUIDataBox.Instance.pdt = pdt;

            // The VIP level for opening all gold boxes comes from the game master table when one
            // exists, else the fixed fallback 9.
            var masterTab = LJUIUtils.Instance.GetGameMasterTab();
            if (masterTab != null)
            {
                LJUIDataBox.Instance.GoldOpenAllVipLevel = masterTab.AllOpen;
            }
            else 
            {
                LJUIDataBox.Instance.GoldOpenAllVipLevel = 9;
            }

            UpdateUIData();
            boxPanel.FillHeroCfgData(heroCfg, itemCfg);
            boxPanel.SetData(LJUIDataBox.Instance);
        }

        
    }

    /// <summary>
    /// Replaces the Boxes dictionary on every call with one entry per box in pdt.Boxes; Add throws
    /// ArgumentException if two boxes share a type.
    /// </summary>
    private void UpdateUIData() 
    {
        LJUIDataBox.Instance.IsReloadInfo = false;
        LJUIDataBox.Instance.Boxes = new Dictionary<LJDtBox.LJBoxTypeEnum, BoxUIData>();
        List<LJDtBox> boxes = pdt.Boxes;
        
        foreach (LJDtBox dtBox in boxes) {
            BoxUIData box = new BoxUIData();
            box.Type = dtBox.BoxType;
            box.DeadLineTime = dtBox.NextFreeTime;
            box.Times = (byte)dtBox.FreeTimes;
            box.DropBoxes = dtBox.Goods;
            // Prices come from the config tab for the box type: index 0 is cast to LJMoneyTypeEnum
            // and index 1 is the amount, so a OneMoney of [t, 100] gives OnceMoney type t and
            // Number 100.
            LJDtBoxTab tab = boxCfg.GetTab((byte)dtBox.BoxType) as LJDtBoxTab;
            box.OnceMoney = new MoneyInfo();
            box.OnceMoney.MoneyType = (LJMoneyTypeEnum)tab.OneMoney[0];
            box.OnceMoney.Number = tab.OneMoney[1];
            // The soul box gets no TenMoney, so IsMoneyEnough reads only its OnceMoney.
            if (dtBox.BoxType != LJDtBox.LJBoxTypeEnum.BoxSoul) {
                box.TenMoney = new MoneyInfo();
                box.TenMoney.MoneyType = (LJMoneyTypeEnum)tab.TenMoney[0];
                box.TenMoney.Number = tab.TenMoney[1];
            }
            LJUIDataBox.Instance.Boxes.Add(dtBox.BoxType, box);
        }

        // Non-null GoodsInfos on the refreshed record means draw results exist to show again; the
        // reward panel reopens as a modal that does not close itself, with opened items marked
        // from AcquiredGoodsIndex.
        if (pdt.GoodsInfos != null)
        {
            LJUIDataBox.Instance.LastGetGoodIndex = pdt.AcquiredGoodsIndex;
            LJUIDataBox.Instance.IsReloadInfo = true;
            LJUIDataBox.Instance.CurDrawBox = pdt.DropBoxType;
            // The byte cast keeps only the low eight bits of the count, so 256 goods would read as
            // 0.
            LJUIDataBox.Instance.CurDrawCount = (byte)pdt.GoodsInfos.Count;
            FillBoxItemData(pdt.GoodsInfos, LJUIDataBox.Instance.LastGetGoodIndex);
            LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            msgArg.IsModel = true;
            msgArg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIBoxGet, msgArg));
        }
    }

    /// <summary>
    /// Silver single draw sends the operation as soon as IsMoneyEnough passes, with no
    /// resource-download check.
    /// </summary>
    private void OnSBuyOneClick() {
        if (pdt == null)
            return;

        if (IsMoneyEnough(LJDtBox.LJBoxTypeEnum.BoxSilver, 1))
        {
            SendDrawBoxOP(1);
        }
        else {
            showDialog(LJDtBox.LJBoxTypeEnum.BoxSilver);
        }
    }

    /// <summary>
    /// Gold single draw needs both enough funds and downloaded priority-3 resources; if funds pass
    /// but resources do not, the update panel is shown and nothing is sent.
    /// </summary>
    private void OnGBuyOneClick() {
        if (pdt == null)
            return;

        if (IsMoneyEnough(LJDtBox.LJBoxTypeEnum.BoxGold, 1))
        {
            if (CheckIfResAllDownloaded()) 
            {
                SendDrawBoxOP(1);
            }
        }
        else {
            showDialog(LJDtBox.LJBoxTypeEnum.BoxGold);
        }
    }
    /// <summary>
    /// Silver ten-draw uses the same funds and resource checks as the gold buttons, with a count of
    /// 10.
    /// </summary>
    private void OnSBuyTenClick() {
        if (pdt == null)
            return;

        if (IsMoneyEnough(LJDtBox.LJBoxTypeEnum.BoxSilver, 10))
        {
            if (CheckIfResAllDownloaded()) 
            {
                SendDrawBoxOP(10);
            }
        }
        else {
            showDialog(LJDtBox.LJBoxTypeEnum.BoxSilver);
        }
    }
    private void OnGBuyTenClick() {
        if (pdt == null)
            return;

        if (IsMoneyEnough(LJDtBox.LJBoxTypeEnum.BoxGold, 10))
        {
            if (CheckIfResAllDownloaded()) 
            {
                SendDrawBoxOP(10);
            }
        }
        else {
            showDialog(LJDtBox.LJBoxTypeEnum.BoxGold);
        }
    }
    /// <summary>
    /// Soul draw uses a count of 1; its cost is the OneMoney amount that OnDataQueried also stores
    /// as SoulSixCost.
    /// </summary>
    private void OnGBuySoulClick() {
        if (pdt == null)
        {
            return;
        }

        if (IsMoneyEnough( LJDtBox.LJBoxTypeEnum.BoxSoul, 1))
        {
            if (CheckIfResAllDownloaded())
            {
                SendDrawBoxOP(1);
            }
        }
        else {
            showDialog(LJDtBox.LJBoxTypeEnum.BoxSoul);
        }
    }

    /// <summary>
    /// Returns true while a guide target exists, so a draw during guidance skips the download
    /// check; otherwise it shows the update panel for priority 3 and returns false until that
    /// priority is done.
    /// </summary>
    bool CheckIfResAllDownloaded() 
    {
        if (LJGlobal.guiderTargetObj == null && !LJGame.Instance.ResUpdateManager.IsPriorityDone(3)) 
        {
            LJGame.Instance.ResUpdateManager.ShowUpdatePanelWithPriority(3, null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false only when the box's currency is below its configured cost: gold and soul are
    /// paid in pdt.Diamond, silver in pdt.Gold. Reading Boxes throws KeyNotFoundException if
    /// UpdateUIData did not add the type.
    /// </summary>
    private bool IsMoneyEnough(LJDtBox.LJBoxTypeEnum type, int boxNum) {
        if (type == LJDtBox.LJBoxTypeEnum.BoxGold) 
        {
            int cost;
            int realMoney = pdt.Diamond;
            // Any matching bag item makes a single gold draw affordable, and ten or more make a
            // ten-draw affordable; seven items with a ten-draw fall through to the diamond check.
            var bagItem = GetBagItem(boxPanel._GoldItemID);
        
            if (boxNum == 1) 
            {
                // 单次
                if (LJUIDataBox.Instance.GBoxFree) 
                {
                    return true;
                }

                if (bagItem != null)
                {
                    return true;
                }

                cost = LJUIDataBox.Instance.Boxes[type].OnceMoney.Number;
            }
            else
            {
                // 10连
                cost = LJUIDataBox.Instance.Boxes[type].TenMoney.Number;
            }

            if (bagItem != null && bagItem.Number >= 10)
            {
                return true;
            }

            if (realMoney < cost)
                return false;
        }
        else if (type == LJDtBox.LJBoxTypeEnum.BoxSilver) 
        {
            int cost;
            int realMoney = pdt.Gold;
            var bagItem = GetBagItem(boxPanel._SilverItemID);

            if (boxNum == 1) 
            {
                // 单次
                if (LJUIDataBox.Instance.SBoxFree) 
                {
                    return true;
                }

                if (bagItem != null)
                {
                    return true;
                }

                cost = LJUIDataBox.Instance.Boxes[type].OnceMoney.Number;
                // A box with free times left whose DeadLineTime is at or before LJTime.ServerTime
                // counts as free; Times 2 with a deadline one second ago gives a negative span and
                // returns true.
                if (LJUIDataBox.Instance.Boxes[type].Times > 0) 
                {
                    var lastTime = LJUIDataBox.Instance.Boxes[type].DeadLineTime - LJTime.ServerTime;
                    if (lastTime <= TimeSpan.Zero) 
                    {
                        return true;
                    }
                }

                if (realMoney < cost)
                    return false;
            }
            else 
            {
                // A silver ten-draw also passes with ten or more bag items, checked before the
                // cost.
                if (bagItem != null && bagItem.Number >= 10) 
                {
                    return true;   
                }

                // 10连
                cost = LJUIDataBox.Instance.Boxes[type].TenMoney.Number;
                if (realMoney < cost)
                    return false;
            }
        }
        else if (type == LJDtBox.LJBoxTypeEnum.BoxSoul) 
        {
            // The soul box ignores boxNum and bag items and compares diamonds with the single
            // price only.
            int cost = LJUIDataBox.Instance.Boxes[type].OnceMoney.Number;
            int realMoney = pdt.Diamond;
            if (realMoney < cost)
                return false;
        }

        // Reached when funds cover the cost, and for any box type not handled above.
        return true;
    }

    /// <summary>
    /// Gold and soul shortages offer the mall; a silver shortage offers the buy dialog only when
    /// ExchangeGold is open, otherwise it shows the not-enough-gold error.
    /// </summary>
    private void showDialog(LJDtBox.LJBoxTypeEnum type) 
    {
        if (type == LJDtBox.LJBoxTypeEnum.BoxGold || type == LJDtBox.LJBoxTypeEnum.BoxSoul) 
        {
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"),
                LJUIUtils.Instance.GetString("Yes"), 
                LJUIUtils.Instance.GetString("No"),
                DialogStyle.OK_CLOSE, OnCallBackDialogGold, false);
        }
        else if (type == LJDtBox.LJBoxTypeEnum.BoxSilver) 
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ExchangeGold))
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoldLack"),
                LJUIUtils.Instance.GetString("Yes"),
                LJUIUtils.Instance.GetString("No"),
                DialogStyle.OK_CLOSE, OnCallBackDialogSilver, false);
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.NotEnoughMoneyOfGold, string.Empty);
            }

        }
    }

    /// <summary>
    /// The chosen button is read from LJUIDataDialog.Instance, not from obj; only OK opens the mall
    /// as a modal that does not close itself.
    /// </summary>
    private void OnCallBackDialogGold(object obj) {
        if (LJUIDataDialog.Instance.operate == OperateType.Ok) {
            LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            msgArg.IsModel = true;
            msgArg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMall, msgArg));
        }
    }
    /// <summary>
    /// Only OK opens the buy dialog, as a modal that does not close itself.
    /// </summary>
    private void OnCallBackDialogSilver(object obj) {
        if (LJUIDataDialog.Instance.operate == OperateType.Ok) {
            LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            msgArg.IsModel = true;
            msgArg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdBuyDialog, msgArg));
        }
    }


    /// <summary>
    /// The box type sent is whatever LJUIDataBox.Instance.CurDrawBox holds at call time, since no
    /// type argument is taken; count is 1 or 10 from the buttons and is cast to byte.
    /// </summary>
    private void SendDrawBoxOP(int count)
    {
        var param = new LJDtPlayerMe.OPBoxDraw();
        param.Count = (byte)count;
        param.Type = LJUIDataBox.Instance.CurDrawBox;
        LJGame.Instance.SendMessage(this, MsgTarget.Data,
            new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
    }

    /// <summary>
    /// Fills display fields from the config table for the drop type; equipment and hero tabs are
    /// used without a null check, while an unknown item id leaves the fields unset.
    /// </summary>
    private void FillBoxItemDataFromTab(BoxItemUIData boxItem) 
    {
        if (boxItem.DropType == LJDropDownEnum.Equipment)
        {
            // 装备
            var er = equipCfg.GetTab(boxItem.Id) as LJDtEquipTab;
            boxItem.Name = er.Name;
            boxItem.IconId = er.IconResId;
            boxItem.ItemType = LJItemTypeEnum.Equip;
            boxItem.Quality = er.Quality;
        }
        else if (boxItem.DropType == LJDropDownEnum.Hero)
        {
            // 佣兵
            var hero = heroCfg.GetTab(boxItem.Id) as LJDtHeroTab;
            boxItem.IconId = hero.IconResId;
            boxItem.Name = hero.Name;
            boxItem.ItemType = LJItemTypeEnum.None;
            boxItem.Quality = 1;
            if (boxItem.DropType == LJDropDownEnum.Hero) 
            {
                // A hero the player already owns is shown as fragments: Num becomes HeroResolve
                // from the number-setting tab keyed by the hero's InitStar, replacing the count
                // copied from the goods entry.
                var bagHero = pdt.Heros.Find(delegate(LJDtHero heroIns) 
                {
                    return heroIns.Id == boxItem.Id;
                });

                // 已存在的英雄
                if (bagHero != null)
                {
                    var numTab = numCfg.GetTab(hero.InitStar) as LJDtPNumberSettingTab;
                    boxItem.ItemType = LJItemTypeEnum.HeroFrag;
                    boxItem.Num = numTab.HeroResolve;
                }
            }
        }
        else 
        {
            // 物品
            var er = itemCfg.GetTab(boxItem.Id) as LJDtPItemTab;

            if (er != null)
            {
                boxItem.Name = er.Name;
                boxItem.IconId = er.IconResId;
                // The item tab's Type is cast directly to LJItemTypeEnum.
                LJItemTypeEnum itemType = (LJItemTypeEnum)er.Type;
                boxItem.ItemType = itemType;
                boxItem.Quality = er.Quality;
            }
        }
    }

    /// <summary>
    /// Reads, increments and saves the SDrawed counter in player settings, writing the value back
    /// as a string.
    /// </summary>
    private void AddSilverDrawCount() 
    {
        int num = LJPlayerSetting.Instance.GetField<int>("SDrawed", true);
        num++;
        LJPlayerSetting.Instance.SaveField("SDrawed", num.ToString(), true);
    }

    /// <summary>
    /// Same read-increment-save as the silver counter, under GDrawed.
    /// </summary>
    private void AddGoldDrawCount() 
    {
        int num = LJPlayerSetting.Instance.GetField<int>("GDrawed", true);
        num++;
        LJPlayerSetting.Instance.SaveField("GDrawed", num.ToString(), true);
    }

    /// <summary>
    /// Each OPBoxDrawNotice bumps the saved silver or gold counter (soul draws are not counted),
    /// rebuilds box data if pdt is loaded, refreshes the panel, fills the rewards from the notice's
    /// goods with no opened marks and opens the reward panel; a bag change only refreshes the
    /// panel.
    /// </summary>
    private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams) {
        if (data is LJDtPlayerMe) {

            foreach (LJDtOperationParam param in changeParams) {
                if (param is LJDtPlayerMe.OPBoxDrawNotice) {
                    LJDtPlayerMe.OPBoxDrawNotice opNotice = param as LJDtPlayerMe.OPBoxDrawNotice;
                    if (opNotice.LastBoxType == LJDtBox.LJBoxTypeEnum.BoxSilver) {
                        AddSilverDrawCount();
                    }
                    if (opNotice.LastBoxType == LJDtBox.LJBoxTypeEnum.BoxGold) {
                        AddGoldDrawCount();
                    }
                    
                    if (pdt != null) {
                        UpdateUIData();
                    }
                    
                    boxPanel.SetData(LJUIDataBox.Instance);

                    List<LJDtBox.LJGoodsInfo> greetingList = opNotice.Goods;
                    FillBoxItemData(greetingList, null);
                    // CurDrawCount comes from the last UpdateUIData that found GoodsInfos; when it
                    // is 1 the reward panel is flagged for a single pick.
                    if (LJUIDataBox.Instance.CurDrawCount == 1) {
                        LJUIDataBoxUI.Instance.IsPickOne = true;
                    }
                    LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                    msgArg.IsModel = true;
                    msgArg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, 
                        new LJMsgUIShow(LJUIGlobal.IdUIBoxGet, msgArg));
                }

                if (param is LJDtPlayerMe.OPBagChangeNotice)
                {
                    boxPanel.SetData(LJUIDataBox.Instance);
                }
            }

        }
    }

    /// <summary>
    /// Rebuilds BoxeItems in goods order, so each openIndex value is a position in goodsList; ten
    /// goods with openIndex [0, 3] mark items 0 and 3 as opened.
    /// </summary>
    private void FillBoxItemData(List<LJDtBox.LJGoodsInfo> goodsList, List<int> openIndex) {
        LJUIDataBox.Instance.BoxeItems = new List<BoxItemUIData>();
        foreach (LJDtBox.LJGoodsInfo good in goodsList) {
            BoxItemUIData boxItem = new BoxItemUIData();
            boxItem.DropType = good.TypeEnum;
            boxItem.Id = good.Id;
            boxItem.Num = good.Num;

            FillBoxItemDataFromTab(boxItem);
            
            LJUIDataBox.Instance.BoxeItems.Add(boxItem);
        }

        if (openIndex != null) 
        {
            for (int i = 0; i < openIndex.Count; i++)
            {
                if (openIndex[i] < LJUIDataBox.Instance.BoxeItems.Count && openIndex[i] >= 0)
                {
                    LJUIDataBox.Instance.BoxeItems[openIndex[i]].IsAlreadyOpen = true;
                }
                else 
                {
                    LJUIDataBox.Instance.BoxeItems[openIndex[i]].IsAlreadyOpen = false;
                }
            }
        }
    }

    /// <summary>
    /// Linear search of pdt.BagItems returning the first entry with the given ItemId, or null when
    /// none matches; pdt must be loaded.
    /// </summary>
    private LJDtBagItem GetBagItem(int id)
    {
        foreach (var bagItem in pdt.BagItems)
        {
            if (bagItem.ItemId == id)
            {
                return bagItem;
            }
        }

        return null;
    }
}

}
