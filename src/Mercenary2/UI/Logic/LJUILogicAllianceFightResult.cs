/*
 * Shows the alliance campaign fight result. On creation it asks for the mission table and the
 * campaign data. The panel may be shown before both have answered, so isDataOk and isDelayShow let
 * whichever comes last, the show or the final answer, call ShowUI. FillData sorts the item ids in
 * LJUIDataAllianceTuituData.Instance.DropBox into player drops and alliance drops by matching them
 * against the campaign's player and guild drop lists. ShowUI opens the drop panel only when there
 * are alliance drops.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAllianceFightResult : LJUILogic
    {
        private LJUIPanelAllianceFightResult resultPanel;
        private LJDtMissionCfg mCfg;

        /// <summary>
        /// Set once both the mission table and the campaign data have arrived.
        /// </summary>
        private bool isDataOk = false;

        /// <summary>
        /// Set when PanelShow arrives before the data, so the last data answer shows the UI
        /// instead.
        /// </summary>
        private bool isDelayShow = false;

        private LJDtAllianceTuitu aPdt;


        public LJUILogicAllianceFightResult(byte id, LJUIPanel panel)
            : base(id, panel)
        {
            
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                resultPanel = Panel as LJUIPanelAllianceFightResult;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, OnDataQuery, new LJData.QPAll()));
                LJDtAllianceTuitu.QPAllianceTuitu allTuitu = new LJDtAllianceTuitu.QPAllianceTuitu();
                // Unlike the other campaign queries, this one does not set Refresh.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, OnDataQuery, allTuitu));
                return true;
            }
            return false;
        }


        void OnPanelMsgHandler(Object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)((int)obj));
            }
            else if (obj is String)
            {
                String message = (String)obj;
                ProcessPanelMessage(message);
            }
        }

        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    if (isDataOk)
                    {
                        ShowUI();                        
                    }
                    else
                    {
                        isDelayShow = true;
                    }
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    break;
            }
        }
        void OnDataQuery(LJData data)
        {
            if (data is LJDtMissionCfg)
            {
                mCfg = (LJDtMissionCfg)data;
            }
            else if (data is LJDtAllianceTuitu)
            {
                aPdt = (LJDtAllianceTuitu)data;
            }
            // FillData, and ShowUI if a show is waiting, run again on every answer that arrives
            // while both values are held.
            if (mCfg != null && aPdt != null)
            {
                isDataOk = true;
                FillData();
                if (isDelayShow)
                {
                    ShowUI();
                }
            }


        }

        void ShowUI()
        {
            // The panel reads the shared data, including the drop lists that FillData built.
            resultPanel.SetData(LJUIDataAllianceTuituData.Instance);
            // The alliance list is null unless some drop id matched the guild list, so the drop
            // panel opens only when there are alliance drops.
            if (LJUIDataAllianceTuituData.Instance.CurBattleDrops_alliance != null)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceFightDrop, true, true);
            }
        }

        void FillData()
        {
            List<int> dropItemIds = LJUIDataAllianceTuituData.Instance.DropBox;
            List<LJFightDropItem> playerDropItems = aPdt.PlayerDropItemList;
            List<LJFightDropItem> allianceDropItems = aPdt.GuildDropItemList;
            // Both lists are reset to null first, so drops from an earlier battle do not carry
            // over. A list stays null unless at least one id matches.
            LJUIDataAllianceTuituData.Instance.CurBattleDrops_player = null;
            LJUIDataAllianceTuituData.Instance.CurBattleDrops_alliance = null;
            // Each id goes to the player list if the player drop list has that config id.
            // Otherwise it goes to the alliance list if the guild list has it, and if neither has
            // it the id is skipped. For example, DropBox 101, 202, 303, with 101 in the player
            // list and 202 in the guild list, gives player [101] and alliance [202], and 303 is
            // left out.
            if (dropItemIds != null && dropItemIds.Count > 0)//掉落
            {
                for (int index = 0; index < dropItemIds.Count; ++index)
                {
                    int itemId = dropItemIds[index];
                    LJFightDropItem dropItem = FindDropItem(itemId, playerDropItems);
                    LJDtConfigTab tab = null;
                    DropInfo drop = new DropInfo();
                    if (dropItem != null)
                    {
                        
                        // Tab stays null when the id is neither an equipment id nor an item id,
                        // but the DropInfo is still added.
                        tab = GetConfigTab(dropItem.ConfigId);
                        drop.Tab = tab;
                        if (LJUIDataAllianceTuituData.Instance.CurBattleDrops_player == null)
                        {
                            LJUIDataAllianceTuituData.Instance.CurBattleDrops_player = new List<DropInfo>();
                        }
                        LJUIDataAllianceTuituData.Instance.CurBattleDrops_player.Add(drop);
                    }
                    else
                    {
                        dropItem = FindDropItem(itemId, allianceDropItems);
                        if (dropItem != null)
                        {
                            if (LJUIDataAllianceTuituData.Instance.CurBattleDrops_alliance == null)
                            {
                                LJUIDataAllianceTuituData.Instance.CurBattleDrops_alliance = new List<DropInfo>();
                            }
                            tab = GetConfigTab(dropItem.ConfigId);
                            drop.Tab = tab;
                            LJUIDataAllianceTuituData.Instance.CurBattleDrops_alliance.Add(drop);
                        }

                    }
                }
            }
        }

        //显示道具物品时用到
        LJFightDropItem FindDropItem(int itemId, List<LJFightDropItem> dropItems)
        {
            // Returns the first entry with that config id, or null if none matches. A repeated id
            // in DropBox matches the same entry again and adds a second DropInfo.
            for (int i = 0; i < dropItems.Count; i++)
            {
                if (itemId == dropItems[i].ConfigId)
                {
                    return dropItems[i];
                }
            }
            return null;
        }

        LJDtConfigTab GetConfigTab(int itemId)
        {
            // Both tables are looked up; if an id is in both, the equipment tab is returned.
            LJDtEquipTab equipTab = LJUIUtils.Instance.GetEquipTab(itemId);
            LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(itemId);

            if (equipTab != null)
            {
                return equipTab;
            }
            else if (itemTab != null)
            {
                return itemTab;
            }
            return null;
        }

        void ProcessPanelMessage(String message)
        {
            switch (message)
            {
                case "CloseBtnClickEvent":
                    // Closing the result ends the fight with the FightAgain action.
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                    break;
                case "TipsBtnClickEvent":
                    OnTipShowEvent();
                    break;
                case "DataBtnEvent":
                    OnDataBtnClick();
                    break;
            }

        }

        void OnDataBtnClick()
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightData, true);
        }

        

        void OnTipShowEvent()
        {
            // TipsShow records whether the tips panel is up, so each press toggles it: either hide
            // it and clear the flag, or show it and set the flag.
            if (LJUIDataSign.Instance.TipsShow)
            {
                LJUIDataSign.Instance.TipsShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
            }
            else
            {
                LJUIDataSign.Instance.TipsShow = true;
                LJMsgUIShow.MsgArg msgarg = new LJMsgUIShow.MsgArg();
                // The tips panel is shown non-modal and does not close by itself, with the
                // equip-hero hints turned off.
                msgarg.IsModel = false;
                msgarg.IsCloseAuto = false;
                LJUIDataSign.Instance.ShowCanEquipHeros = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUISignTips, msgarg));
            }
        }
    }
}
