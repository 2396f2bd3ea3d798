/*
 * Reacts to a server error reply according to its error code. ProcessMessage builds one error
 * operation up front, then tests the code against a chain of cases in order. Some cases show a
 * localized dialog whose OK callback hides the alliance panels, logs in again, opens the update
 * page or ends the fight. The arena case, a range of codes and the fallback pass the operation to
 * the error data instead, and the dialog cases do not. HideAllAlliancePanel closes the alliance
 * and alliance-battle panels and then brings back the main screens.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Read from the server's error protocol; ErrorCode and AppendMsg come from the base protocol
    /// type.
    /// </summary>
    public class LJNetResErrorInfo : LJErrorProtocol, LJINetResponse
    {
        public LJNetResErrorInfo()
        {

        }

        #region LJINetResponse 成员

        /// <summary>
        /// Overrides the base protocol's code, so both the protocol type and the response interface
        /// report LJProcessErrorCmd.
        /// </summary>
        public override Cymevel.MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJProcessErrorCmd; }
        }

        #endregion

        #region LJINetResponse 成员

        /// <summary>
        /// Anyone can read it, but only this class or a type derived from it can set it.
        /// </summary>
        public ConnectStateEnum ConnectState { get; protected set; }

        /// <summary>
        /// Explicit interface implementation that returns the overriding ProtocolCode above, so
        /// callers get the same value through LJINetResponse and through the class.
        /// </summary>
        Cymevel.MercenarySoldier2.Protocols.LJProtocolCode LJINetResponse.ProtocolCode
        {
            get { return ProtocolCode; }
        }

        #endregion

        public void ProcessMessage()
        {
            // Built before the branches, so every case that passes work to the error data sends
            // the same server-typed operation with the code and the appended message.
            LJDtError.OPError op = new LJDtError.OPError();
            op.ErrorId = ErrorCode;
            op.ErrorType = LJDtError.TypeEnum.Server;
            op.param = AppendMsg;

            

            // The cases are tested in order and only the first match runs; a code that matches an
            // earlier case never reaches the range check further down.
            if (ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_INVALID_ALLIANCE)
            {
                string btn1 = LJUIUtils.Instance.GetString("Yes");
                // The message text is looked up by the key "E_S" followed by the error code. The
                // dialog has a single OK button, and its callback closes the alliance screens.
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("E_S" + (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_INVALID_ALLIANCE), btn1, string.Empty, DialogStyle.OK, obje =>
                {
                    HideAllAlliancePanel();
                });
            }
            else if (ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE)
            {
                string btn1 = LJUIUtils.Instance.GetString("Yes");
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("E_S" + (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE), btn1, string.Empty, DialogStyle.OK, obje =>
                {
                    HideAllAlliancePanel();
                });
            }
            else if (ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_DUPLICATE_LOGIN || ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_PLATFORM_VERIFY_FAILED)
            {
                // Duplicate login and failed platform verification share this path. It closes the
                // box, lottery and share panels, sends a UI disable message, then shows the error
                // and logs in again on OK.
                string strOk = LJUIUtils.Instance.GetString("Yes");

                LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.UI, new Message.LJMsgUIHide(LJUIGlobal.IdUIBoxGet));
                LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.UI, new Message.LJMsgUIHide(LJUIGlobal.IdUILotteryOpen));
                LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.UI, new Message.LJMsgUIHide(LJUIGlobal.IdUIShare));
                LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.UI, new Message.LJMsgUIDisable(false, false));

                // The key is "E_S" plus the decimal code, so an ErrorCode of 42 looks up "E_S42".
                string strMsg = LJUIUtils.Instance.GetString("E_S" + ErrorCode);
                LJUIUtils.Instance.ShowUIDialog(strMsg, strOk, string.Empty, DialogStyle.OK, delegate(object obje)
                {
                    // The new login runs only after the player confirms, so nothing is torn down
                    // before the dialog is answered.
                    LJGame.Instance.ReLogin();
                });
            }
            else if (ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_ARENA_DEFFENSE_CHANGED)
            {
                //刷新竞技场
                LJUIDataArena.Instance.IsNeedRefreshArena = true;
                //隐藏这几个面板
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaFight);
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaPlayerInfo);
                // Unlike the dialog cases, this case also passes the error to the error data.
                LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtError, new LJDtOperationParam[] { op }));
                // Gives the arena data an OPArenaQueryFinish query result even though the request
                // failed.
                LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new Message.ProtectedData.LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtArena, new LJDtOperationParam[] { new LJDtArena.OPArenaQueryFinish() }));
            }
            else if (ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_WRONG_APP_VERSION)
            {
                //版本不匹配
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("UpdateGame"),
                                    LJUIUtils.Instance.GetString("Yes"), string.Empty, DialogStyle.OK,
                                    (x) =>
                                    {
                                        // The update link opens only when game info is available;
                                        // with none, nothing is opened.
                                        LJDtGameInfo gameInfo = LJUIUtils.Instance.GetGameInfo();
                                        if (gameInfo != null)
                                        {
                                            global::UnityEngine.Application.OpenURL(LJUIUtils.Instance.GetGameInfo().UpdateUrl);
                                        }
                                    });
            }
            else if (ErrorCode >= (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_INVALID_CODE && ErrorCode <= 3599)
            {
                // Any code from ERR_INVALID_CODE through 3599 inclusive turns the gift panel back
                // on before the error goes to the error data. This range is tested only after the
                // single-code cases above it have failed to match.
                LJUIDataSetting.Instance.EnableGiftPanel();
                LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtError, new LJDtOperationParam[] { op }));
            }
            else if (ErrorCode == (int)Cymevel.MercenarySoldier2.Protocols.LJDataConstCode.ERR_ACTIVITY_FIGHT_VICTORY_TIMES_LIMIT)
            {
                string strOk = LJUIUtils.Instance.GetString("Yes");
                string strMsg = LJUIUtils.Instance.GetString("E_S" + ErrorCode);
                LJUIUtils.Instance.ShowUIDialog(strMsg, strOk, string.Empty, DialogStyle.OK, delegate(object obje)
                {
                    // The fight-end handler runs only after the player confirms the limit message,
                    // and this error is not sent to the error data.
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                });
            }
            else
            {
                // Every code not matched above goes to the error data, with no direct UI work
                // here.
                LJGame.Instance.SendMessage(this, Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtError, new LJDtOperationParam[] { op }));
            }
        }


        /// <summary>
        /// Hides the alliance and alliance-battle panels plus the fight map and mission info
        /// panels. It then shows the main, assist and HUD panels with all flags false and no
        /// callback.
        /// </summary>
        void HideAllAlliancePanel()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceTuituList);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceDamageList);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceAllStar);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceTuitu);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceFightDrop);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceRewardList);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceFightResult);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceDropList);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceRewardQueue);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceAssignLog);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceAssignList);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceAssignTo);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceRewardApply);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceManager);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceApply);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceSetNotice);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceSetting);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAlliancePromote);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceWorship);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceWorshipReward);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceIcon);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightMap);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMissionInfo);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBossMissionInfo);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceCharRank);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleBegin);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleNumber);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleSingUp);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleShop);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleHistory);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleMain);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattlingInfo);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleFight);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleResult);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleAnalytics);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologymain);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologyLvUp);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologyLvUpSucceed);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceLevelUp);

            // The shows come after all the hides, so the main screens are the ones left open.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain, false, false, false, null);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAssist, false, false, false, null);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHud, false, false, false, null);
        }
    }
}
