/*
 * Builds an alliance-battle enrollment screen that lists alliance members with their enrollment
 * state. The current player's row goes into fixed header widgets and every other member gets a row
 * in a scroll list. IntialValues looks up widgets, wires the header buttons and sends three data
 * queries, all answered through OndataQuery. OndataQuery stores each result by type and calls
 * Filldata once both alliance and battle data are present. Filldata matches enrollment entries to
 * alliance members by character id, builds one TeamItem per other member and counts the enrolled
 * members. During enrollment, apply clicks record the chosen character in LJUIDataAllianceBattle
 * and send "OnClickbtnApply", sometimes after a confirmation dialog.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.MercenarySoldier2.Protocols;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The header widgets declared here show the current player; each other member is shown through
    /// a TeamItem in ItemGroup.
    /// </summary>
    public class LJUIPanelAllianceBattleTeamSetting : LJUIPanel
    {
        public LJUILabel NotApply;
        public LJUILabel Applied;
        public LJUILabel NextApply;
        public LJUIButton ApplyScroll;
        public LJUIButton ApplyScrollGray;
        public LJUILabel VipLevel;
        public LJUILabel Level;
        public LJUIImage VipIcon;
        private LJUILabel MyName;
        public LJUIImage HeroIcon;
        public LJUILabel MyDaysContribution;
        public LJUILabel MyUnFight;
        /// <summary>
        /// Summary label filled with the ApplyPeopleCount format string: the number enrolled and
        /// the number of alliance members.
        /// </summary>
        private LJUILabel _people;
        /// <summary>
        /// Battle data supplying BattleState and EnrollInfo, which maps a character id to its
        /// enrollment state; set only by OndataQuery.
        /// </summary>
        private LJDtAllianceBattle _alliancebattleteamsetting;
        /// <summary>
        /// Alliance data whose CharAlliacneInfos list is indexed by the userData on row buttons, so
        /// the list's order must match between Filldata and a later click.
        /// </summary>
        private LJDtAlliance _alliance;
        private bool _isCd;
        private float _timer;
        /// <summary>
        /// Current player's character id from LJDtPlayerMe; the enrollment entry with this key
        /// fills the header instead of a scroll row.
        /// </summary>
        private string Charid;
        private LJUIScrollist _scrollist;
        /// <summary>
        /// Message name sent to the panel's listeners when an apply click is accepted.
        /// </summary>
        public const string OnClickbtnApply = "OnClickbtnApply";
        public const string OnClisckBtnApplyGray = "OnClisckBtnApplyGray";
        public LJUIButton CloseBtn;
        /// <summary>
        /// Rows built by the last Filldata; they are destroyed and replaced on every rebuild.
        /// </summary>
        public List<TeamItem> ItemGroup = new List<TeamItem>();
        /// <summary>
        /// Name of the scroll item template; Filldata appends the row counter to it, giving
        /// "1LJRankList0", "1LJRankList1" and so on.
        /// </summary>
        private const string ItemName = "1LJRankList";

        public LJUIPanelAllianceBattleTeamSetting(int id) : base(id)
        {
        }

        /// <summary>
        /// Rebuilds the whole list from _alliance and _alliancebattleteamsetting, so both must be
        /// set before it runs, and _scrollist must already have been found by IntialValues.
        /// </summary>
        public void Filldata()
        {
            // Tears down the previous rows first, so that repeated calls from OndataQuery do not
            // leave stale items behind.
            if (ItemGroup != null)
            {
                for (int i = 0; i < ItemGroup.Count; i++)
                {
                    ItemGroup[i].Destroy();
                    ItemGroup[i] = null;
                }
                ItemGroup.Clear();
            }
            this._scrollist.ClearItem();
            // Members with the Leaguer vocation get row apply buttons hidden; other vocations can
            // press them for other members.
            bool visible = true;
            if (LJUIDataAlliance.Instance.AllianceDt.GetMyVocation() == LJAllianceJobType.Leaguer)
            {
                visible = false;
            }
            // One enrollment entry is taken to be the player's own, which goes to the header. With
            // 5 entries, 4 rows named 1LJRankList0 to 1LJRankList3 are created. With exactly one
            // entry, the template item is hidden instead.
            if (this._alliancebattleteamsetting.EnrollInfo.Count != 1)
            {
                this._scrollist.CreateItems(this._alliancebattleteamsetting.EnrollInfo.Count - 1, "1LJRankList");
            }
            else
            {
                Transform child = FindChild("1LJRankList", base.cachedTransform, false);
                child.gameObject.SetActive(false);
                child = null;
            }
            // num2 is the next row index. num3 counts members in the Enroll state, the player
            // included.
            int num2 = 0;
            int num3 = 0;
            // The outer loop runs over enrollment entries and the inner loop over alliance
            // members. An entry with no matching member produces nothing, and num2 advances only
            // when a row is filled, so row names stay consecutive.
            using (Dictionary<string, LJAllianceWorldEnrollStateTypeEnum>.Enumerator enumerator = this._alliancebattleteamsetting.EnrollInfo.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    for (int index = 0; index < this._alliance.AllianceData.CharAlliacneInfos.Count; index++)
                    {
                        LJCharAlliacneInfo info;
                        if (enumerator.Current.Key == this._alliance.AllianceData.CharAlliacneInfos[index].CharId)
                        {
                            info = this._alliance.AllianceData.CharAlliacneInfos[index];
                            LJAllianceWorldEnrollStateTypeEnum enrollState = this._alliancebattleteamsetting.EnrollInfo[info.CharId];
                            if (enumerator.Current.Key != this.Charid)
                            {
                                string objName = "1LJRankList" + num2;
                                TeamItem item = new TeamItem {
                                    HeroIcon = this._scrollist.FindWidget<LJUIImage>(objName, "LJUIImageEquip"),
                                    Level = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelArmyLevel2"),
                                    VipLevel = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelAllianceVip2"),
                                    NotApply = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelNotApply2"),
                                    Applied = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelYetApply2"),
                                    NextApply = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelNotApplyNew2"),
                                    Army1 = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelArmy1"),
                                    Army3 = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelArmy3"),
                                    Army2 = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelArmy2"),
                                    AllianceNot1 = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelAllianceNot1"),
                                    AllianceNot2 = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelAllianceNot2"),
                                    ApplyScroll = this._scrollist.FindWidget<LJUIButton>(objName, "LJUIButtonApplyScroll"),
                                    UnFight = this._scrollist.FindWidget<LJUILabel>(objName, "LJUILabelArmy8")
                                };
                                // userData holds the member's index in CharAlliacneInfos, not the
                                // row index. If the member at index 7 fills row 2, both of that
                                // row's buttons carry "7".
                                item.ApplyScroll.userData = index.ToString();
                                item.ApplyScrollGray = this._scrollist.FindWidget<LJUIButton>(objName, "LJUIButtonApplyScrollGray");
                                item.ApplyScrollGray.userData = index.ToString();
                                item.VipIcon = this._scrollist.FindWidget<LJUIImage>(objName, "LJUIImageAllianceVip2");
                                if (enrollState == LJAllianceWorldEnrollStateTypeEnum.Enroll)
                                {
                                    num3++;
                                }
                                // The active and gray row buttons both go to the same handler;
                                // OnClickApplyScroll does not tell them apart.
                                item.ApplyScroll.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickApplyScroll));
                                item.ApplyScrollGray.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickApplyScroll));
                                num2++;
                                item.FillData(info, enrollState);
                                // This runs after FillData, so a Leaguer's buttons stay hidden
                                // even where FillData showed them.
                                if (!visible)
                                {
                                    item.ApplyScroll.Visible = false;
                                    item.ApplyScrollGray.Visible = false;
                                }
                                ItemGroup.Add(item);
                                // Stops the member search once a match is found, so each
                                // enrollment entry yields at most one row.
                                break;
                            }
                            else
                            {
                                // The player's own entry writes to the header widgets instead of
                                // creating a row.
                                this.MyDaysContribution.SetText(info.DaysContribution.ToString(), 0);
                                this.MyUnFight.SetText(info.UnFightTimes.ToString(), 0);
                                this.HeroIcon.SetIcon(info.LogoId);
                                this.Level.SetText(info.Level.ToString(), 0);
                                this.MyName.SetText(info.Name, 0);
                                // VIP rank LJPV0 hides the icon and the label. Any other rank
                                // shows its numeric enum value.
                                if (info.VipRank == LJPlayerVipLevelType.LJPV0)
                                {
                                    this.VipIcon.Visible = false;
                                    this.VipLevel.Visible = false;
                                }
                                else
                                {
                                    this.VipLevel.SetText(((int) info.VipRank).ToString(), 0);
                                }
                                // UnEnroll and CancelEnroll give the same header: the active apply
                                // button and the "not applied" label. Enroll shows the gray button
                                // with "applied", NextEnroll shows the gray button with the
                                // next-round label, and None hides all five.
                                if (enrollState == LJAllianceWorldEnrollStateTypeEnum.UnEnroll)
                                {
                                    this.ApplyScroll.Visible = true;
                                    this.ApplyScrollGray.Visible = false;
                                    this.NotApply.Visible = true;
                                    this.Applied.Visible = false;
                                    this.NextApply.Visible = false;
                                }
                                else if (enrollState == LJAllianceWorldEnrollStateTypeEnum.CancelEnroll)
                                {
                                    this.ApplyScroll.Visible = true;
                                    this.ApplyScrollGray.Visible = false;
                                    this.NotApply.Visible = true;
                                    this.Applied.Visible = false;
                                    this.NextApply.Visible = false;
                                }
                                else if (enrollState == LJAllianceWorldEnrollStateTypeEnum.Enroll)
                                {
                                    num3++;
                                    this.ApplyScroll.Visible = false;
                                    this.ApplyScrollGray.Visible = true;
                                    this.NotApply.Visible = false;
                                    this.Applied.Visible = true;
                                    this.NextApply.Visible = false;
                                }
                                else if (enrollState == LJAllianceWorldEnrollStateTypeEnum.NextEnroll)
                                {
                                    this.ApplyScroll.Visible = false;
                                    this.ApplyScrollGray.Visible = true;
                                    this.NotApply.Visible = false;
                                    this.Applied.Visible = false;
                                    this.NextApply.Visible = true;
                                }
                                else if (enrollState == LJAllianceWorldEnrollStateTypeEnum.None)
                                {
                                    this.ApplyScroll.Visible = false;
                                    this.ApplyScrollGray.Visible = false;
                                    this.NotApply.Visible = false;
                                    this.Applied.Visible = false;
                                    this.NextApply.Visible = false;
                                }
                            }
                        }
                    }
                }
            }
            // The denominator is every alliance member, not the EnrollInfo count. With 3 enrolled
            // out of 20 members, the format string receives "3" and "20".
            string text = string.Format(LJUIUtils.Instance.GetString("ApplyPeopleCount"), num3.ToString(), this._alliance.AllianceData.CharAlliacneInfos.Count.ToString());
            this._people.SetText(text, 0);
        }

        /// <summary>
        /// Releases references and destroys the image widgets held by the panel and by each row. If
        /// the base scale animation has not finished (isScaleDone false), base destruction is
        /// deferred by setting delayDestroy.
        /// </summary>
        public override void Destroy()
        {
            this.ApplyScroll = null;
            this.ApplyScrollGray = null;
            this.NotApply = null;
            this.Applied = null;
            this.NextApply = null;
            this.VipLevel = null;
            if (this.VipIcon != null)
            {
                this.VipIcon.Destroy();
                this.VipIcon = null;
            }
            this.Level = null;
            if (this.HeroIcon != null)
            {
                this.HeroIcon.Destroy();
                this.HeroIcon = null;
            }
            this.MyName = null;
            this._alliancebattleteamsetting = null;
            this._alliance = null;
            // Each row releases its own widget references.
            for (int i = 0; i < ItemGroup.Count; i++)
            {
                ItemGroup[i].Destroy();
            }
            if (base.isScaleDone)
            {
                base.Destroy();
            }
            else
            {
                base.delayDestroy = true;
            }
        }

        /// <summary>
        /// Single callback for all three queries; each call carries one LJData, which is matched
        /// against each type. Filldata runs every time both alliance and battle data are present.
        /// If the player data arrives last, the list is rebuilt once more, now with Charid set.
        /// </summary>
        public void OndataQuery(LJData data)
        {
            if (data != null)
            {
                LJDtAllianceBattle battle = data as LJDtAllianceBattle;
                if (battle != null)
                {
                    this._alliancebattleteamsetting = battle;
                }
                LJDtAlliance alliance = data as LJDtAlliance;
                if (alliance != null)
                {
                    this._alliance = alliance;
                }
                LJDtPlayerMe me = data as LJDtPlayerMe;
                if (me != null)
                {
                    this.Charid = me.CharId;
                }
                if ((this._alliance != null) && (this._alliancebattleteamsetting != null))
                {
                    this.Filldata();
                }
            }
        }

        /// <summary>
        /// Acts only while BattleState is Enroll. The member is found again from the button's
        /// userData index, and the target's id and name are stored in the LJUIDataAllianceBattle
        /// singleton. If the target is already enrolled and LJUIPanelDialogEx.ToggleState is false,
        /// a confirmation dialog is shown first; otherwise the message is sent at once.
        /// </summary>
        public void OnClickApplyScroll(object data)
        {
            if (this._alliancebattleteamsetting.BattleState == LJAllianceWorldStateTypeEnum.Enroll)
            {
                string iD = this._alliance.AllianceData.CharAlliacneInfos[Convert.ToInt32((data as LJUIButton).userData)].CharId;
                LJUIDataAllianceBattle.Instance.fromAllianceBattle = true;
                LJUIDataAllianceBattle.Instance.ChangeCharId = iD;
                LJUIDataAllianceBattle.Instance.ChangeCharName = this._alliance.AllianceData.CharAlliacneInfos[Convert.ToInt32((data as LJUIButton).userData)].Name;
                if (!LJUIPanelDialogEx.ToggleState && (this._alliancebattleteamsetting.EnrollInfo[this._alliance.AllianceData.CharAlliacneInfos[Convert.ToInt32((data as LJUIButton).userData)].CharId] == LJAllianceWorldEnrollStateTypeEnum.Enroll))
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIDialogEx, true, false, false, null);
                    // Runs later when the dialog closes; the apply message is sent only if the
                    // user chose Ok.
                    LJUIPanelDialogEx.SetCallBack(delegate {
                        if (LJUIPanelDialogEx.Operate == OperateType.Ok)
                        {
                            this.SendMessage("OnClickbtnApply");
                        }
                    });
                }
                else
                {
                    this.SendMessage("OnClickbtnApply");
                }
            }
        }

        /// <summary>
        /// Forwards the close click as the base panel's CloseBtnClickEvent.
        /// </summary>
        public void OnClickCloseBtn(object data)
        {
            base.SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// Header buttons apply for the current player. There is no confirmation dialog here, and
        /// fromAllianceBattle and ChangeCharName are left unchanged.
        /// </summary>
        public void OnClickMeScrollApply(object data)
        {
            if (this._alliancebattleteamsetting.BattleState == LJAllianceWorldStateTypeEnum.Enroll)
            {
                LJUIDataAllianceBattle.Instance.ChangeCharId = this.Charid;
                this.SendMessage("OnClickbtnApply");
            }
        }

        /// <summary>
        /// Rebuilds the list before handing the data to the base panel.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            this.Filldata();
            return base.SetData(data);
        }

        /// <summary>
        /// Finds the header widgets and wires their handlers before sending queries, because
        /// Filldata writes to them as soon as the data arrives.
        /// </summary>
        public override void IntialValues()
        {
            this.CloseBtn = base.FindWidget<LJUIButton>("LJUIButtonClose", null, true);
            this._scrollist = base.FindWidget<LJUIScrollist>("ScrollPanel", base.cachedTransform, true);
            this.HeroIcon = base.FindWidget<LJUIImage>("LJUIImageEquip2", null, true);
            this.ApplyScroll = base.FindWidget<LJUIButton>("LJUIButtonApply", null, true);
            this.ApplyScrollGray = base.FindWidget<LJUIButton>("LJUIButtonApplyGray", null, true);
            this.Level = base.FindWidget<LJUILabel>("LJUILabelArmyLevel1", null, true);
            this.VipLevel = base.FindWidget<LJUILabel>("LJUILabelAllianceVip1", null, true);
            this.Applied = base.FindWidget<LJUILabel>("LJUILabelYetApply1", null, true);
            this.NotApply = base.FindWidget<LJUILabel>("LJUILabelNotApply1", null, true);
            this.NextApply = base.FindWidget<LJUILabel>("LJUILabelNotApplyNew1", null, true);
            this.VipIcon = base.FindWidget<LJUIImage>("LJUIImageAllianceVip1", null, true);
            this.MyDaysContribution = base.FindWidget<LJUILabel>("LJUILabelArmyList3", null, true);
            this.MyUnFight = base.FindWidget<LJUILabel>("LJUILabelArmyList1", null, true);
            this.ApplyScroll.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickMeScrollApply));
            this.ApplyScrollGray.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickMeScrollApply));
            this.CloseBtn.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickCloseBtn));
            this._people = base.FindWidget<LJUILabel>("LJUILabelApplyPeople", null, true);
            this.MyName = base.FindWidget<LJUILabel>("LJUILabelArmyLevelnNew", null, true);
            // The battle enrollment query asks for a refresh. Responses may come in any order,
            // since OndataQuery waits until both alliance and battle data are present.
            LJDtAllianceBattle.QPAllianceBattleEnrollInfo param = new LJDtAllianceBattle.QPAllianceBattleEnrollInfo {
                Refresh = true
            };
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(0xc4, new DataQueryHandler(this.OndataQuery), new LJDtQueryParam[] { param }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(0xb8, new DataQueryHandler(this.OndataQuery), new LJDtQueryParam[] { new LJDtPlayerMe.QPChatInfo() }));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(0xc3, new DataQueryHandler(this.OndataQuery), new LJDtQueryParam[] { new LJDtAlliance.QPAllianceAfter() }));
        }

        /// <summary>
        /// Widget references for one scroll row, assigned by Filldata from the row object named
        /// "1LJRankList" plus its index before FillData is called.
        /// </summary>
        public class TeamItem
        {
            public LJUIButton ApplyScroll;
            public LJUIButton ApplyScrollGray;
            public LJUILabel NotApply;
            public LJUILabel Applied;
            public LJUILabel NextApply;
            public LJUILabel Army1;
            public LJUILabel Army2;
            public LJUILabel Army3;
            public LJUILabel VipLevel;
            public LJUILabel Level;
            public LJUIImage HeroIcon;
            public LJUILabel AllianceNot1;
            public LJUILabel AllianceNot2;
            public LJUIImage VipIcon;
            public LJUILabel UnFight;

            /// <summary>
            /// Only the two image widgets are destroyed; the labels and buttons are just
            /// dereferenced.
            /// </summary>
            public void Destroy()
            {
                this.ApplyScroll = null;
                this.ApplyScrollGray = null;
                this.UnFight = null;
                this.NotApply = null;
                this.Applied = null;
                this.NextApply = null;
                this.Army1 = null;
                this.Army2 = null;
                this.Army3 = null;
                this.VipLevel = null;
                this.Level = null;
                if (this.HeroIcon != null)
                {
                    this.HeroIcon.Destroy();
                    this.HeroIcon = null;
                }
                this.AllianceNot1 = null;
                this.AllianceNot2 = null;
                if (this.VipIcon != null)
                {
                    this.VipIcon.Destroy();
                    this.VipIcon = null;
                }
            }

            /// <summary>
            /// Fills a row from a member's data and sets visibility by enrollment state. Army1
            /// shows the name and Army3 the daily contribution. UnFight shows the unfought count as
            /// plain text, and Army2 shows the same count through the AllianceNotPartake keyword.
            /// </summary>
            public void FillData(LJCharAlliacneInfo charinfo, LJAllianceWorldEnrollStateTypeEnum State)
            {
                this.UnFight.SetText(charinfo.UnFightTimes.ToString(), 0);
                this.Army1.SetText(charinfo.Name, 0);
                // UnEnroll shows "not applied" with no button, and CancelEnroll shows the same
                // label plus the active apply button. Enroll shows the gray button and "applied".
                // NextEnroll starts from the not-applied-off state, then shows the active button
                // and the next-round label. None hides everything.
                if (State == LJAllianceWorldEnrollStateTypeEnum.UnEnroll)
                {
                    this.IsApply(true);
                    this.ApplyScroll.Visible = false;
                }
                else if (State == LJAllianceWorldEnrollStateTypeEnum.CancelEnroll)
                {
                    this.IsApply(true);
                    this.ApplyScroll.Visible = true;
                }
                else if (State == LJAllianceWorldEnrollStateTypeEnum.Enroll)
                {
                    this.IsApply(false);
                    this.Applied.Visible = true;
                    this.NextApply.Visible = false;
                }
                else if (State == LJAllianceWorldEnrollStateTypeEnum.NextEnroll)
                {
                    this.IsApply(false);
                    this.Applied.Visible = false;
                    this.NextApply.Visible = true;
                    this.ApplyScroll.Visible = true;
                    this.ApplyScrollGray.Visible = false;
                }
                else if (State == LJAllianceWorldEnrollStateTypeEnum.None)
                {
                    this.NotApply.Visible = false;
                    this.ApplyScroll.Visible = false;
                    this.ApplyScrollGray.Visible = false;
                    this.Applied.Visible = false;
                    this.NextApply.Visible = false;
                }
                this.HeroIcon.SetIcon(charinfo.LogoId);
                // VIP rank LJPV0 hides the icon and the label. Any other rank shows its numeric
                // enum value; the level text is set either way.
                if (charinfo.VipRank == LJPlayerVipLevelType.LJPV0)
                {
                    this.VipLevel.Visible = false;
                    this.VipIcon.Visible = false;
                }
                else
                {
                    this.VipLevel.SetText(((int) charinfo.VipRank).ToString(), 0);
                }
                this.Level.SetText(charinfo.Level.ToString(), 0);
                this.Army3.SetText(charinfo.DaysContribution.ToString(), 0);
                this.Army2.SetTextByKeyWord("AllianceNotPartake", charinfo.UnFightTimes.ToString(), string.Empty);
            }

            /// <summary>
            /// With true, shows NotApply and hides the gray button and the other labels, leaving
            /// ApplyScroll to the caller. With false, hides NotApply and the active button and
            /// shows the gray one, leaving Applied and NextApply to the caller.
            /// </summary>
            private void IsApply(bool apply)
            {
                if (apply)
                {
                    this.ApplyScrollGray.Visible = false;
                    this.NotApply.Visible = true;
                    this.Applied.Visible = false;
                    this.NextApply.Visible = false;
                }
                else
                {
                    this.NotApply.Visible = false;
                    this.ApplyScroll.Visible = false;
                    this.ApplyScrollGray.Visible = true;
                }
            }
        }
    }
}
