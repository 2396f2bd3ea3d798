/*
 * Lists the player's plunder records. On setup it sends three asynchronous data queries: plunder
 * records, the current player and the item config. One callback stores each result by its type. It
 * builds the list only once all three have arrived, so the arrival order does not matter. Clicking
 * a row's replay button copies that record into the shared exclusive-equip data and starts a
 * plunder auto-fight replay.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelSnatchTakeNotes : LJUIPanel
    {
        private LJUIScrollist scrollist;
        /// <summary>
        /// This is the prefab name for rows. Row i is addressed as this name followed by its index,
        /// for example "LJUISnatchPickMan0".
        /// </summary>
        private string Item = "LJUISnatchPickMan";
        private LJDtPItemCfg itemCfg;
        private LJDtPlayerMe playerMe;
        private LJDtPlunder plunder;
        public List<LJRobRecodeInfo> RobRecodes;

        public LJUIPanelSnatchTakeNotes(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            scrollist = FindWidget<LJUIScrollist>("LJUIPanelScrollTake");
            // Refresh is set so the plunder query asks for the rob records again rather than
            // taking what is already held.
            LJDtPlunder.QPExclusiveGetRobRecode queryParam = new LJDtPlunder.QPExclusiveGetRobRecode();
            queryParam.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, OnDataQuery, queryParam));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));
        }

        public override void OnPanelShow()
        {
            scrollist.ResetPosition();
            scrollist.RefreshLayout();
        }

        /// <summary>
        /// Rows are created for every record, and the list is then sorted by time in ascending
        /// order. The loop walks the list backwards, so the newest record fills row 0. itemIndex
        /// counts only non-null records, so rows are filled without gaps. Each button's userData
        /// holds the sorted index i, which the click handler uses to index the same sorted list.
        /// </summary>
        private void FillData()
        {
            if (plunder.RobRecodes == null)
            {
                return;
            }

            int itemIndex = 0;
            scrollist.ClearItem();
            scrollist.ResetPosition();
            scrollist.SetVisible(true);
            scrollist.CreateItems(plunder.RobRecodes.Count, Item);
            // Sorting modifies plunder.RobRecodes in place. OnPlunderFightClick relies on this
            // sorted order.
            plunder.RobRecodes.Sort(CompareRobRecodes);
            for (int i = plunder.RobRecodes.Count - 1; i >= 0; i--)
            {
                LJRobRecodeInfo robRecode = plunder.RobRecodes[i];
                if (robRecode == null)
                {
                    continue;
                }

                LJUILabel robDrivingname = scrollist.FindWidget<LJUILabel>(Item + itemIndex, "LJUILabelDrivingRobName");
                LJUILabel robname = scrollist.FindWidget<LJUILabel>(Item + itemIndex, "LJUILabelQuiltRobName");
                LJUILabel timelb = scrollist.FindWidget<LJUILabel>(Item + itemIndex, "LJUILabelSnatchTime");

                LJUIImage itemImg = scrollist.FindWidget<LJUIImage>(Item + itemIndex, "LJUISnatchPatchIcon");
                LJUIImage sideImg = scrollist.FindWidget<LJUIImage>(Item + itemIndex, "LJUIImagePatchSide");

                LJUIButton myRobBttn = scrollist.FindWidget<LJUIButton>(Item + itemIndex, "LJUIButtonRankPlayback");
                myRobBttn.AddMsgHandler(OnPlunderFightClick);
                myRobBttn.userData = i.ToString();

                LJUIButton enemyRobBttn =
                    scrollist.FindWidget<LJUIButton>(Item + itemIndex, "LJUIButtonPlaybackGreen");
                enemyRobBttn.AddMsgHandler(OnPlunderFightClick);
                enemyRobBttn.userData = i.ToString();

                LJUIButton confirmBttn = scrollist.FindWidget<LJUIButton>(Item + itemIndex, "LJUIButtonPatch");

                myRobBttn.Visible = false;
                enemyRobBttn.Visible = false;
                // The robber's war info is parsed. If its CharId equals the local player's, the
                // green playback button is shown; otherwise the other button is shown. Exactly one
                // of the two is visible per row.
                LJParsePlayer victimInfo = LJStringConvertPlayer.Parse(robRecode.RobberWarInfo) as LJParsePlayer;
                if (playerMe.CharId == victimInfo.Player.CharId)
                {
                    enemyRobBttn.Visible = true;
                }
                else
                {
                    myRobBttn.Visible = true;
                }

                int quality = 0;
                LJDtPItemTab itemTab = itemCfg.GetTab(robRecode.MaterialChipId) as LJDtPItemTab;
                if (itemTab != null)
                {
                    itemImg.SetIcon(itemTab.IconResId);
                    string quliti =
                        LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, itemTab.Quality);
                    sideImg.SetSpriteByName(quliti);

                    if (itemTab.Type == (int) LJItemTypeEnum.ExclusiveMaterialChip && !string.IsNullOrEmpty(itemTab.Params))
                    {
                        quality = int.Parse(itemTab.Params);
                    }
                }

                robDrivingname.SetText(robRecode.RobberName);
                robname.SetText(robRecode.TargetName);
                // Only the time of day is shown, with the date part dropped. A record at 14:05:30
                // passes the TimeSpan 14:05:30 to the formatter.
                TimeSpan time = robRecode.RecodeTime.TimeOfDay;
                timelb.SetText(LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(time));
                itemIndex++;
            }
        }

        /// <summary>
        /// Null records sort before all others. For a null and a non-null record the result is 0 -
        /// 1 = -1. Two nulls compare equal. Non-null records are ordered by RecodeTime, oldest
        /// first.
        /// </summary>
        int CompareRobRecodes(LJRobRecodeInfo recodeInfo1, LJRobRecodeInfo recodeInfo2)
        {
            if (recodeInfo1 == null || recodeInfo2 == null)
            {
                return (recodeInfo1 == null ? 0 : 1) - (recodeInfo2 == null ? 0 : 1);
            }

            return recodeInfo1.RecodeTime.CompareTo(recodeInfo2.RecodeTime);
        }

        /// <summary>
        /// The data can arrive in any order. After all three are present, each further callback
        /// rebuilds the list from scratch.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }

            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }

            if (data is LJDtPlunder)
            {
                plunder = data as LJDtPlunder;
            }

            if (itemCfg != null && playerMe != null && plunder != null)
            {
                FillData();
            }
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The button's userData is the index into the sorted record list. Indices at or beyond the
        /// current count are ignored.
        /// </summary>
        void OnPlunderFightClick(object obj)
        {
            LJUIButton idx = (LJUIButton) obj;
            LJUIDataExclusiveEquip.Instance.RePlayFightIndex = int.Parse(idx.userData);
            if (LJUIDataExclusiveEquip.Instance.RePlayFightIndex < plunder.RobRecodes.Count)
            {
                // The list panel is hidden first, and then the fight is set up from the chosen
                // record.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveSnatchTakeNotes));
                LJRobRecodeInfo RobRecodeInfo = plunder.RobRecodes[LJUIDataExclusiveEquip.Instance.RePlayFightIndex];
                LJUIHelperFight.Instance.FighteEndBase = RobRecodeInfo.OperateMsg;
                LJUIDataExclusiveEquip.Instance.IsAutoWar = RobRecodeInfo.IsAuto;
                LJUIDataExclusiveEquip.Instance.CharRank = RobRecodeInfo.RandomSpeed;
                LJParsePlayer enemyInfo =
                    LJStringConvertPlayer.Parse(RobRecodeInfo.RobberWarInfo) as LJParsePlayer;
                LJParsePlayer myInfo =
                    LJStringConvertPlayer.Parse(RobRecodeInfo.VictimWarInfo) as LJParsePlayer;
                LJUIDataExclusiveEquip.Instance.CharId = enemyInfo.Player.CharId;
                // The shared plunder info is created on first use and reused after that. The
                // robber is always written as the challenger and the victim as the defender.
                if (LJUIDataExclusiveEquip.Instance.PlunderMyInfo == null)
                {
                    LJUIDataExclusiveEquip.Instance.PlunderMyInfo = new LJPlunderInfo();
                }

                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.ChallengerHeroInfo = enemyInfo;
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.DefendHeroInfo = myInfo;
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.ChallengerName = RobRecodeInfo.RobberName;
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.DefenderName = RobRecodeInfo.TargetName;
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.ChallengerIcon = RobRecodeInfo.RobberIcon;
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.DefenderIcon = RobRecodeInfo.TargetIcon;
                // Each hero list is cleared and then replaced by a new list built from the parsed
                // war info.
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.ChallengerHeros.Clear();
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.ChallengerHeros =
                    ((LJPDtPlunder) plunder).ConvertRecordHero(enemyInfo);
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.DefendHeros.Clear();
                LJUIDataExclusiveEquip.Instance.PlunderMyInfo.DefendHeros =
                    ((LJPDtPlunder) plunder).ConvertRecordHero(myInfo);
                // The fight starts only after all of the shared data above has been filled in,
                // because the replay reads its setup from those fields.
                LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderAutoFight, string.Empty);
            }
        }

        public override void Destroy()
        {
            Debug.Log("Delete!!!!!!!!!!!");
            // While the scale animation is still running, destruction is postponed by setting
            // delayDestroy. All fields are left as they are, and base.Destroy is not called.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            if (scrollist != null)
            {
                scrollist.ClearItem();
            }

            scrollist = null;
            itemCfg = null;
            playerMe = null;
            plunder = null;
            // Only RobRecodes is cleared here. The plunder's own record list is only dereferenced,
            // not cleared.
            if (RobRecodes != null)
            {
                RobRecodes.Clear();
                RobRecodes = null;
            }

            base.Destroy();
        }
    }
}
