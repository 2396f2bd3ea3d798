/*
 * Shows the alliance battle entry screen and switches its layout to match the battle phase
 * reported by the data layer. Setup finds the widgets, wires the buttons, sends a one-off query
 * for the battle record and registers for later changes to it. Query results land in OnDataQuery,
 * which shows the enroll view, shows the matching view, or closes the panel and starts the fight.
 * While matching, OnUpdate counts down to the match time and queries again once it has passed.
 * Destroy removes the change handler before clearing the cached references.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceBattleBegin : LJUIPanel
    {
        /// <summary>
        /// These strings are sent through SendMessage when the matching buttons are clicked, so any
        /// listener must use these exact values; for example, OnClickAllianeBattle carries
        /// "OnClickAllianceBattle".
        /// </summary>
        public const string OnClickHistory = "OnClickHistory";
        public const string OnClickSingupInfo = "OnClickSingupInfo";
        public const string OnClickState = "OnClickState";
        public const string OnClickHonourshop = "OnClickHonourshop";
        public const string OnClickAllianeBattle = "OnClickAllianceBattle";
        /// <summary>
        /// Last battle record received from a query, or null before the first one arrives; OnUpdate
        /// and OnChageData both read it.
        /// </summary>
        private LJDtAllianceBattle _allianceBattle;

        private LJUIButton _btnClose;
        private LJUIButton _history;
        private LJUIButton _singupInfo;
        private LJUIButton _honourshop;
        private LJUIButton _state;

        private Transform _allianceBg;
        private LJUILabel _alliancedeclar;
        private LJUILabel _allianceask;
        private LJUIButton _allianceBattleBtn;
        private LJUIButton _allianceBattleGrayBtn;
        private LJUILabel _askalliancebattle;
        private LJUILabel _alliacecurrent;

        private Transform _Search;
        private LJUILabel _matching;
        private LJUILabel _matchtime;
        private LJUILabel _matchrule;

        public LJUIPanelAllianceBattleBegin(int id):base(id)
        {
        }
        /// <summary>
        /// The lookup names must match the child names in the panel's hierarchy. The handlers are
        /// attached before the query is sent, and the change handler registered here is removed
        /// again in Destroy.
        /// </summary>
        public override void IntialValues()
        {
            _allianceBg = FindChild_Quick("LJUIAllianceBg", cachedTransform, false);

            _matching = this.FindWidget_Quick<LJUILabel>("LJUILabelMatching", cachedTransform);
            _matchtime = this.FindWidget_Quick<LJUILabel>("LJUILabelMatchingTime", cachedTransform);
            _matchrule = this.FindWidget_Quick<LJUILabel>("LJUILabelMatchingRule", cachedTransform);

            _Search = FindChild_Quick("LJUISearch", cachedTransform, false);

            _btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            _history = FindWidget<LJUIButton>("LJUIButtonHistory");
            _singupInfo = FindWidget<LJUIButton>("LJUIButtonSignUp");
            _honourshop = FindWidget<LJUIButton>("LJUIButtonHonourShop");
            _state = FindWidget<LJUIButton>("LJUIButtonState");
            _allianceBattleBtn = FindWidget<LJUIButton>("LJUIButtonAlliance");
            _allianceBattleGrayBtn = FindWidget<LJUIButton>("LJUIButtonAllianceGray");
            _askalliancebattle = FindWidget<LJUILabel>("LJUILabelAllianceFight");
            _alliancedeclar = FindWidget<LJUILabel>("LJUILabelAlliance");
            _allianceask = FindWidget<LJUILabel>("LJUILabelAllianceCurrent");
            _alliacecurrent = FindWidget<LJUILabel>("LJUILabelAllianceFightNew");

            _btnClose.AddMsgHandler(OnClickbtnClose);
            _history.AddMsgHandler(OnClickbtnhistory);
            _singupInfo.AddMsgHandler(OnClickbtnsinginfo);
            _honourshop.AddMsgHandler(OnClickbtnhonourshop);
            _state.AddMsgHandler(Onbtnstate);
            _allianceBattleBtn.AddMsgHandler(OnClickbtnalliancebattle);
            _allianceBattleGrayBtn.AddMsgHandler(OnClickbtnAllianceBattleGray);

            // The result comes back through OnDataQuery, which fills _allianceBattle; until then
            // OnUpdate does nothing because the record is still null.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, new LJDtAllianceBattle.QPAllianceBattleInfo()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnChageData));

        }
        /// <summary>
        /// Each query result replaces _allianceBattle. A state other than Enroll, Match or Prepare
        /// changes nothing on screen.
        /// </summary>
        public void OnDataQuery(LJData data)
        {
            if(data != null && data is LJDtAllianceBattle){
                _allianceBattle = (data as LJDtAllianceBattle);
                // In the enroll phase the alliance background is shown and the search view is
                // hidden, and the shared enroll count is updated before the labels are filled.
                if(_allianceBattle.BattleState==MercenarySoldier2.Protocols.LJAllianceWorldStateTypeEnum.Enroll){
					_allianceBg.gameObject.SetActive(true);
					_Search.gameObject.SetActive(false);
                    LJUIDataAllianceBattle.Instance.EnrollPeople = _allianceBattle.Enroll.EnrollNum;
                    FillData(_allianceBattle.Enroll.RequestNum, _allianceBattle.Enroll.IsRequest);
                }else if (_allianceBattle.BattleState == MercenarySoldier2.Protocols.LJAllianceWorldStateTypeEnum.Match)
                {
                    _allianceBg.gameObject.SetActive(false);
                    _Search.gameObject.SetActive(true);
                    // Because the second argument is an int, this call binds to the matching
                    // overload of FillData, not the enroll overload.
                    FillData(_allianceBattle.Match.FightNum, _allianceBattle.Match.MatchTimes);
                }
                else if (_allianceBattle.BattleState == MercenarySoldier2.Protocols.LJAllianceWorldStateTypeEnum.Prepare)
                {
                    // In the prepare phase the panel hides itself and hands over to the fight flow
                    // with an empty extra argument.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleBegin);
                    LJUIHelperFight.Instance.GoToFight(LJFightType.AllianceWorldFight, string.Empty);

                }
            }
        }
        /// <summary>
        /// Only OPAllianceBattleJoinRes entries are handled, and each one found is applied in list
        /// order. Other change kinds in the same list are ignored.
        /// </summary>
        public void OnChageData(LJData data, System.Collections.Generic.List<LJDtOperationParam> changeParams)
        {
            if (data != null && data is LJDtAllianceBattle)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    if (changeParams[i] is LJDtAllianceBattle.OPAllianceBattleJoinRes)
                    {
                        LJDtAllianceBattle.OPAllianceBattleJoinRes tes = changeParams[i] as LJDtAllianceBattle.OPAllianceBattleJoinRes;
                        // The enrollment is updated locally from the result, so the button
                        // switches to its gray, already-requested form without a new query.
                        _allianceBattle.Enroll.IsRequest = true;
                        _allianceBattle.Enroll.RequestNum = tes.RequestNum;
                        FillData(_allianceBattle.Enroll.RequestNum, _allianceBattle.Enroll.IsRequest);
                        // After the labels are refreshed, the UI error display is shown with
                        // ALLIANCE_BATTLE_NOT_CONDITION.
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_BATTLE_NOT_CONDITION, string.Empty);
                    }
                }
            }
        }
        private void FillData(int AskNum, bool IsRequest)
        {
            string str = string.Format(LJUIUtils.Instance.GetString("AskFightPerson"), AskNum.ToString(), LJUIDataAllianceBattle.Instance.AlliancePeople.ToString());
            _askalliancebattle.SetText(str);
            // Exactly one of the two sign-up buttons is visible. The gray one only shows the
            // sign-up-complete message.
            if (IsRequest)
            {
                _allianceBattleBtn.Visible = false;
                _allianceBattleGrayBtn.Visible = true;
            }
            else {
                _allianceBattleBtn.Visible = true;
                _allianceBattleGrayBtn.Visible = false;
            }

            // Chairman and Presbyter see one label, and every other vocation sees the other; the
            // vocation is read from the alliance data each time this runs.
            if (LJUIDataAlliance.Instance.AllianceDt.GetMyVocation() == MercenarySoldier2.Protocols.LJAllianceJobType.Chairman
            ||LJUIDataAlliance.Instance.AllianceDt.GetMyVocation() == MercenarySoldier2.Protocols.LJAllianceJobType.Presbyter)
            {
                _alliacecurrent.Visible = true;
                _allianceask.Visible = false;
            }
            else
            {
                _alliacecurrent.Visible = false;
                _allianceask.Visible = true;
            }
        }
        /// <summary>
        /// Fills the matching view. The same person count fills both placeholders of
        /// "MatchingPerson", and the rule label is shown only when MatchTimes is positive.
        /// </summary>
        private void FillData(int MatchPerson, int MatchTimes)
        {
            string str = string.Format(LJUIUtils.Instance.GetString("MatchingPerson"), MatchPerson, MatchPerson);
            _matching.SetText(str);
            if (MatchTimes > 0)
            {
                _matchrule.SetVisible(true);
            }
            else
                _matchrule.SetVisible(false);
        }
        /// <summary>
        /// Runs the countdown only while the cached record is in the Match state, then always
        /// defers to the base update.
        /// </summary>
        public override void OnUpdate()
        {
            if (_allianceBattle != null && _allianceBattle.BattleState == MercenarySoldier2.Protocols.LJAllianceWorldStateTypeEnum.Match)
            {
                // The remaining time is the match time minus the server clock; it is negative once
                // the match time has passed.
                TimeSpan time = _allianceBattle.Match.MatchTime - LJTime.ServerTime;
                // Only the hour, minute and second components are shown. For 1 h 5 min 9 s left,
                // the values 1, 5 and 9 are formatted.
                if (time > TimeSpan.Zero)
                {
                    string str = string.Format(LJUIUtils.Instance.GetString("MatchingTime"), time.Hours, time.Minutes, time.Seconds); 
                    _matchtime.SetText(str);
                }
                else if (time.Seconds < -3)
                {
                    // This runs when time is zero or negative and its Seconds component is below
                    // -3. For example, 10 s past the match time gives -10, so the query is sent; 2
                    // s past gives -2, so nothing happens. While the state stays Match and the
                    // condition holds, a new query is sent on each update.
                    LJDtAllianceBattle.QPAllianceBattleInfo info = new LJDtAllianceBattle.QPAllianceBattleInfo();
                    // Refresh is set only on this query, so the data layer is asked for a fresh
                    // record instead of the plain request used elsewhere.
                    info.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, info));
                }
            }
            base.OnUpdate();
        }
        /// <summary>
        /// Each time the panel comes back to the top, the battle record is queried again so the
        /// view follows phase changes that happened while it was covered.
        /// </summary>
        public override void SwitchTop()
        {
            LJDtAllianceBattle.QPAllianceBattleInfo info = new LJDtAllianceBattle.QPAllianceBattleInfo();
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, info));
            base.SwitchTop();
        }
        /// <summary>
        /// The click handlers only forward a message name to the panel's listener. The gray battle
        /// button is the exception and instead shows an error code locally.
        /// </summary>
        public void OnClickbtnClose(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }
        public void OnClickbtnhistory(object data)
        {
            SendMessage(OnClickHistory);
        }
        public void OnClickbtnsinginfo(object data)
        {
            SendMessage(OnClickSingupInfo);
        }
        public void OnClickbtnhonourshop(object data)
        {
            SendMessage(OnClickHonourshop);
        }
        public void Onbtnstate(object data)
        {
            SendMessage(OnClickState);
        }
        public void OnClickbtnAllianceBattleGray(object data)
        {
            LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ALLIANCE_BATTLE_SIGN_UP_COMPLETE, string.Empty);
        }
        public void OnClickbtnalliancebattle(object data)
        {
            SendMessage(OnClickAllianeBattle);
        }
        /// <summary>
        /// The change handler must be removed with the same delegate that was registered. Otherwise
        /// OnChageData would still be called after the fields below are cleared.
        /// </summary>
        public override void Destroy()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnChageData));
            _allianceBattle = null;
            _btnClose = null;
            _history = null;
            _singupInfo = null; 
            _honourshop = null; 
            _state = null; 
            _allianceBg = null;
            _alliancedeclar = null;
            _allianceask = null;
            _allianceBattleBtn = null;
            _allianceBattleGrayBtn = null;
            _askalliancebattle = null;
            _alliacecurrent = null;
            _Search = null;
            _matching = null;
            _matchtime = null;
            _matchrule = null;
            // If the scale animation has not finished, only delayDestroy is set and base.Destroy
            // is skipped for now; the references above are cleared in both cases.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            else{
                base.Destroy();
            }
        }

    }

}
