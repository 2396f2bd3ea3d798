/*
 * Drives the panel that shows box-draw results. On initialization it queries the item, equipment
 * and hero config tables and subscribes to changes of the player data. Panel lifecycle messages
 * and button event strings are routed to handlers. A draw notice is turned into BoxItemUIData
 * entries, filled from the config tables and stored in the shared box data before the panel is
 * shown. The again button either uses another activity box from the bag or re-draws after a
 * voucher and currency check; when funds are short, it opens a dialog and hides the panel contents
 * until the player declines. Pick-up requests go out as OPBoxPickup operations, and success
 * reaches the panel as a flag set to true only for the duration of one SetData call.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicBoxGet : LJUILogic
    {
        /// <summary>
        /// The same object as Panel, cast once in Initial; every handler below uses it.
        /// </summary>
        private LJUIPanelBoxGet boxPanel;
        /// <summary>
        /// Assigned by OnDataQueried when each config query answers; FillBoxItemDataFromTab reads
        /// these without null checks.
        /// </summary>
        private LJDtPItemCfg itemCfg;
        private LJDtEquipCfg equipCfg;
        private LJDtHeroCfg heroCfg;

        public LJUILogicBoxGet(byte id, LJUIPanel panel):base(id, panel)
        {
        }

        /// <summary>
        /// Runs its setup only when the base initialization succeeds. The player-data change
        /// handler added here is removed again when the panel sends PanelDestory.
        /// </summary>
        protected override bool Initial()
        {
            if(base.Initial())
            {
                boxPanel = (LJUIPanelBoxGet)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);

                // All three queries share one callback, and OnDataQueried tells the results apart
                // by their runtime type.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQueried, new LJData.QPAll()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQueried, new LJData.QPAll()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQueried, new LJData.QPAll()));
            
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Panel messages are either PanelBaseMessage values for lifecycle events or string event
        /// names from buttons; any other object is ignored.
        /// </summary>
        private void OnPanelMsgHandler(Object obj)
        {
            if(obj is LJUIDefine.PanelBaseMessage)
            {
                LJUIDefine.PanelBaseMessage msg = (LJUIDefine.PanelBaseMessage)obj;
                if(msg== LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    UpdateInfo();
                }
                else if(msg== LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                }

                                
            }
            else if(obj is string)
            {
                string str = (string)obj;
                if(str.CompareTo("CloseBtnClickEvent")==0)
                {
                    OnOkBtnClick();
                }else if(str.CompareTo("AgainBtnClickEvent")==0)
                {
                    OnAgainBtnClick();
                }
                else if (str.CompareTo("PickUpOneClickEvent") == 0)
                {
                    // The pick-up index comes from the shared LJUIDataBox.Instance.PickUpIndex,
                    // which the panel is expected to have set before raising this event.
                    PickUpBoxItem(LJUIDataBox.Instance.PickUpIndex);
                }
                else if(str.Equals("PickUpAllClickEvent"))
                {
                    PickUpAllBoxItem();
                }

            }
        }

        /// <summary>
        /// Pushes the box data to the panel each time it is shown. After a single pick,
        /// IsPickUpSuccess is set to true only while SetData runs, so the panel sees one success
        /// while the shared flag stays false for later readers.
        /// </summary>
        private void UpdateInfo()
        {


            boxPanel.SetData(LJUIDataBox.Instance);

            if (LJUIDataBoxUI.Instance.IsPickOne == true)
            {
                LJUIDataBoxUI.Instance.IsPickUpSuccess = true;
                boxPanel.SetData(LJUIDataBoxUI.Instance);
                LJUIDataBoxUI.Instance.IsPickUpSuccess = false;

            }
        }


        private void OnDataQueried(LJData data)
        {
            if(data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }else if(data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;

            }else if(data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }

        }

        #region EvnetHandle
        /// <summary>
        /// Clicks are acted on only while the ok button is visible.
        /// </summary>
        private void OnOkBtnClick()
        {
            if (boxPanel.okBtn.Visible == true)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIBoxGet));
            }

        }

        /// <summary>
        /// Activity boxes are re-opened by using one more box item from the bag, and the panel is
        /// then hidden; when the player has none, nothing happens. Every other box type sends a
        /// draw operation if IsMoneyEnough allows it, and otherwise shows the shortage dialog.
        /// </summary>
        private void OnAgainBtnClick()
        {
            if(LJUIDataBox.Instance.CurDrawBox== LJDtBox.LJBoxTypeEnum.BoxActivity)
            {
                if(boxPanel.playerMe!=null)
                {
                    LJDtBagItem tmp = boxPanel.playerMe.GetBagItem(LJUIDataBox.Instance.ActivityBoxID);
                    if(tmp!=null&&tmp.Number!=0)
                    {
                        LJDtPlayerMe.OPUseBagItem opUseBoxItem = new LJDtPlayerMe.OPUseBagItem();
                        opUseBoxItem.ItemId = (ushort)LJUIDataBox.Instance.ActivityBoxID;
                        opUseBoxItem.Count = (ushort)1;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,new LJDtOperationParam[] { opUseBoxItem}));
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIBoxGet));
                    }
                }
            }
            else if(IsMoneyEnough(LJUIDataBox.Instance.CurDrawBox, LJUIDataBox.Instance.CurDrawCount))
            {
                LJDtPlayerMe.OPBoxDraw opBoxDraw = new LJDtPlayerMe.OPBoxDraw();
                opBoxDraw.Count = LJUIDataBox.Instance.CurDrawCount;

                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    // Soul boxes always draw one, matching IsMoneyEnough, which prices a soul draw
                    // only by OnceMoney.
                    opBoxDraw.Count = 1;
                }
                opBoxDraw.Type = LJUIDataBox.Instance.CurDrawBox;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { opBoxDraw }));
            }
            else
            {
                ShowDialog(LJUIDataBox.Instance.CurDrawBox);
            }

        }

        /// <summary>
        /// Gold and soul shortages both show the diamond dialog. A silver shortage shows the gold
        /// dialog only when gold exchange is unlocked. After a dialog is shown, the panel contents
        /// are hidden until a callback restores them. Any other box type skips both branches but is
        /// still hidden here.
        /// </summary>
        private void ShowDialog(LJDtBox.LJBoxTypeEnum type)
        {
            if(type== LJDtBox.LJBoxTypeEnum.BoxGold||type== LJDtBox.LJBoxTypeEnum.BoxSoul)
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("DiamondLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogGold);
            }
            else if(type== LJDtBox.LJBoxTypeEnum.BoxSilver)
            {
                bool exchangeGoldIsOpen = LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ExchangeGold);
                if(exchangeGoldIsOpen)
                {
                    LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoldLack"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogSilver);
                }else
                {
                    // If gold exchange is not unlocked, only an error is shown and the panel stays
                    // visible.
                    LJUIUtils.Instance.ShowUIErrorInfo(3);
                    return;
                }
            }
            LJUIDataBoxHide.Instance.IsHide = true;
            boxPanel.SetData(LJUIDataBoxHide.Instance);
        }

        /// <summary>
        /// Ok closes the box-get panel and opens the VIP panel as a modal that does not close
        /// itself. Any other choice un-hides the box-get panel contents.
        /// </summary>
        private void OnCallBackDialogGold(Object obj)
        {
            if(LJUIDataDialog.Instance.operate==OperateType.Ok)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBoxGet);
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIVip, arg));
            }
            else
            {

                LJUIDataBoxHide.Instance.IsHide = false;
                boxPanel.SetData(LJUIDataBoxHide.Instance);
            }
        }

        /// <summary>
        /// Ok closes the box-get panel and opens the buy dialog as a modal that closes itself. Any
        /// other choice un-hides the box-get panel contents.
        /// </summary>
        private void OnCallBackDialogSilver(Object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBoxGet);
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdBuyDialog, arg));

            }
            else
            {

                LJUIDataBoxHide.Instance.IsHide = false;
                boxPanel.SetData(LJUIDataBoxHide.Instance);
            }
        }

        /// <summary>
        /// Returns true unless a currency comparison fails, so unknown box types count as
        /// affordable. A boxNum of 1 uses OnceMoney and any other value uses TenMoney. For gold and
        /// silver, enough vouchers win before the currency is checked. Example: a gold ten-draw
        /// priced at 280 with 200 diamonds passes if the bag holds 10 gold vouchers and fails with
        /// 9. Boxes[type] must contain the type, or the dictionary indexer throws.
        /// </summary>
        private bool IsMoneyEnough(LJDtBox.LJBoxTypeEnum type,int boxNum)
        {
            if (type == LJDtBox.LJBoxTypeEnum.BoxGold)
            {
                int curDiamond = LJUIDataBox.Instance.pdt.Diamond;
                int diamondNum; 
                // A free single gold draw skips both the voucher and the diamond checks.
                if (boxNum == 1)
                {
                    if (LJUIDataBox.Instance.GBoxFree == false)
                    {
                        diamondNum = LJUIDataBox.Instance.Boxes[type].OnceMoney.Number;
                    }
                    else
                    {
                        return true;
                    }
                    
                }
                else
                {
                    diamondNum = LJUIDataBox.Instance.Boxes[type].TenMoney.Number;
                }

                if(IsItemEnough(type,boxNum)==true)
                {
                    return true;
                }

                if (curDiamond < diamondNum)
                {
                    return false;
                }


            }
            else if (type == LJDtBox.LJBoxTypeEnum.BoxSilver)
            {
                int curGold = LJUIDataBox.Instance.pdt.Gold;
                int goldNum;
                if (boxNum == 1)
                {
                    if (LJUIDataBox.Instance.SBoxFree == false)
                    {
                        goldNum = LJUIDataBox.Instance.Boxes[type].OnceMoney.Number;

                        // An expired deadline makes the draw affordable. For example, a deadline
                        // of 10:00 against a server time of 10:00:05 gives a negative span, which
                        // returns true. A future deadline falls through to the voucher and gold
                        // checks.
                        if (LJUIDataBox.Instance.Boxes[type].Times > 0)
                        {
                            TimeSpan span = LJUIDataBox.Instance.Boxes[type].DeadLineTime - LJTime.ServerTime;
                            if (span <= TimeSpan.Zero)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                    
                }
                else
                {
                    goldNum = LJUIDataBox.Instance.Boxes[type].TenMoney.Number;
                }

                if (IsItemEnough(type, boxNum) == true)
                {
                    return true;
                }
                if (curGold < goldNum)
                {
                    return false;
                }
            }
            else if (type == LJDtBox.LJBoxTypeEnum.BoxSoul)
            {
                // Soul boxes have no voucher path; OnceMoney.Number is compared with Diamond
                // whatever boxNum is.
                int goldNum = LJUIDataBox.Instance.Boxes[type].OnceMoney.Number;
                int curDiamond = LJUIDataBox.Instance.pdt.Diamond;
                if (curDiamond < goldNum)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks vouchers for silver and gold boxes. A missing bag entry counts as not enough.
        /// </summary>
        private bool IsItemEnough(LJDtBox.LJBoxTypeEnum type, int boxNum)
        {
            if (type == LJDtBox.LJBoxTypeEnum.BoxGold)
            {

                // One voucher is needed for a single draw and ten for any other count, so a boxNum
                // of 6 still needs 10.
                int totalValue = 1;
                if (boxNum == 1)
                {
                    totalValue = 1;
                }
                else
                {
                    totalValue = 10;
                }

                // The voucher id is read from LJUIDataBoxUI, while the bag comes from
                // LJUIDataBox's player data.
                LJDtBagItem item = LJUIDataBox.Instance.pdt.GetBagItem(LJUIDataBoxUI.Instance.GoldVolumeID);
                if (item == null)
                {
                    return false;
                }
                if (item != null)
                {
                    int itemValue = item.Number;
                    if (itemValue < totalValue)
                    {
                        return false;
                    }
                }
            }
            else if (type == LJDtBox.LJBoxTypeEnum.BoxSilver)
            {
                int totalValue = 1;
                if (boxNum == 1)
                {
                    totalValue = 1;
                }
                else
                {
                    totalValue = 10;
                }
                LJDtBagItem item = LJUIDataBox.Instance.pdt.GetBagItem(LJUIDataBoxUI.Instance.SilverVolumeID);
                if (item == null)
                {
                    return false;
                }
                if (item != null)
                {
                    int itemValue = item.Number;
                    if (itemValue < totalValue)
                    {
                        return false;
                    }
                }

            }
            // Any type other than gold or silver reports enough.
            return true;
        }
        #endregion

        #region BoxItemDataFillDetailInfo
        /// <summary>
        /// Picks the config table by DropType: equipment, hero, or the item table for anything
        /// else. When the lookup or the `as` cast yields null, Name, IconId and Quality keep their
        /// defaults.
        /// </summary>
        private void FillBoxItemDataFromTab(BoxItemUIData boxItem)
        {
            if(boxItem.DropType == LJDropDownEnum.Equipment)
            {
                LJDtEquipTab tab = equipCfg.GetTab(boxItem.Id) as LJDtEquipTab;
                if(tab!=null)
                {
                    boxItem.Name = tab.Name;
                    boxItem.IconId = tab.IconResId;
                    boxItem.ItemType = LJItemTypeEnum.Equip;
                    boxItem.Quality = tab.Quality;
                }
            }else if(boxItem.DropType== LJDropDownEnum.Hero)
            {
                LJDtHeroTab tab = heroCfg.GetTab(boxItem.Id) as LJDtHeroTab;
                if(tab!=null)
                {
                    boxItem.IconId = tab.IconResId;
                    boxItem.Name = tab.Name;
                    // Heroes get no item type and a fixed quality of 1, since the hero tab
                    // supplies neither.
                    boxItem.ItemType = LJItemTypeEnum.None;
                    boxItem.Quality = 1;
                }
            }
            else
            {
                LJDtPItemTab tab = itemCfg.GetTab(boxItem.Id) as LJDtPItemTab;
                if(tab!=null)
                {
                    boxItem.Name = tab.Name;
                    boxItem.IconId = tab.IconResId;
                    // The item tab's numeric Type is cast straight to LJItemTypeEnum.
                    LJItemTypeEnum type= (LJItemTypeEnum)tab.Type;
                    boxItem.ItemType = type;
                    boxItem.Quality = tab.Quality;
                }
            }
        }
        #endregion

        /// <summary>
        /// Walks every change in order. A draw notice rebuilds the result list, requests the panel
        /// as a non-auto-closing modal and pushes the data; a pick-up success notice sets the
        /// success flag to true only while the panel reads it.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if(data is LJDtPlayerMe)
            {
                foreach(LJDtOperationParam tmpParam in changeParams)
                {
                    if(tmpParam is LJDtPlayerMe.OPBoxDrawNotice)
                    {
                        LJDtPlayerMe.OPBoxDrawNotice drawResult = tmpParam as LJDtPlayerMe.OPBoxDrawNotice;
                        List<LJDtBox.LJGoodsInfo> infos = drawResult.Goods;
                        // A new list for each notice, so the results of the previous draw are
                        // discarded.
                        LJUIDataBox.Instance.BoxeItems = new List<BoxItemUIData>();
                        foreach(LJDtBox.LJGoodsInfo info in infos)
                        {
                            BoxItemUIData boxItem = new BoxItemUIData();
                            boxItem.DropType = info.TypeEnum;
                            boxItem.Id = info.Id;
                            boxItem.Num = info.Num;

                            FillBoxItemDataFromTab(boxItem);
                            LJUIDataBox.Instance.BoxeItems.Add(boxItem);
                        }
                        LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                        arg.IsModel = true;
                        arg.IsCloseAuto = false;
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIBoxGet, arg));
                        
                       
                  

                        boxPanel.SetData(LJUIDataBox.Instance);
                        // This tests the selected draw count, not the number of goods returned; a
                        // single draw also marks IsPickOne so that UpdateInfo replays success on
                        // the next show.
                        if (LJUIDataBox.Instance.CurDrawCount == 1)
                        {
                            LJUIDataBoxUI.Instance.IsPickOne = true;
                            LJUIDataBoxUI.Instance.IsPickUpSuccess = true;
                            boxPanel.SetData(LJUIDataBoxUI.Instance);
                            LJUIDataBoxUI.Instance.IsPickUpSuccess = false;

                        }
                        

                    }else if(tmpParam is LJDtPlayerMe.OPBoxPickupSuccessNotice)
                    {
                        LJUIDataBoxUI.Instance.IsPickUpSuccess = true;
                        boxPanel.SetData(LJUIDataBoxUI.Instance);
                        LJUIDataBoxUI.Instance.IsPickUpSuccess = false;


                    }
                }
            }
         }

        /// <summary>
        /// Marks a single pick so that UpdateInfo replays success on the next show. The index
        /// actually sent is LJUIDataBox.Instance.PickUpIndex narrowed to short.
        /// </summary>
        private void PickUpBoxItem(int index)
        {
            LJUIDataBoxUI.Instance.IsPickOne = true;
            LJDtPlayerMe.OPBoxPickup opBoxPickup = new LJDtPlayerMe.OPBoxPickup();
            opBoxPickup.PickUpIndex = (short)LJUIDataBox.Instance.PickUpIndex;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { opBoxPickup }));
        }

        /// <summary>
        /// A pick-up index of -1 is sent to pick up every item. IsPickOne is cleared so that
        /// UpdateInfo does not replay a single-pick success.
        /// </summary>
        private void PickUpAllBoxItem()
        {
            LJUIDataBoxUI.Instance.IsPickOne = false;
            LJDtPlayerMe.OPBoxPickup opBoxPickup = new LJDtPlayerMe.OPBoxPickup();
            opBoxPickup.PickUpIndex = -1;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { opBoxPickup }));
        }


     }

}
