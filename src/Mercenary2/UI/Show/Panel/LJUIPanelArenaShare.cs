/*
 * Shows the replay and share buttons for one battle record, in the mode set by
 * LJUIDataArena.Instance.RankType (Arena, Peaked or ResourceWar). IntialValues binds the four
 * buttons and registers for player-data changes. Show queries player data plus the data that mode
 * needs, and in ResourceWar mode it also asks for the war info of the record. OnDataQuery caches
 * each answer and calls FillData once the mode's data is present; FillData enables the share
 * buttons the player qualifies for. A share button stores LJUIDataArena.Instance.ShareType and
 * opens the share-chat panel, and OnDataChange handles the share result and the resource-war
 * replay data.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelArenaShare : LJUIPanel
	{
		#region element
		LJUIButton _btnReplay;
		LJUIButton _btnShareToInternet;
		LJUIButton _btnShareToWorld;
        LJUIButton _btnShareToAlliance;
		#endregion

		/// <summary>
		/// Set only by OnDataQuery; FillData runs only after it is non-null, and the world-share
		/// handler reads its chat limits and Diamond.
		/// </summary>
		LJDtPlayerMe _dtPlayerMe;
        /// <summary>
        /// Queried only in Arena mode; the Arena branch of the replay handler needs it before it
        /// sends the replay request.
        /// </summary>
        LJDtArena _dtArena;
        /// <summary>
        /// Queried only in Peaked mode, where FillData waits for it together with the player data.
        /// </summary>
        LJDtPeakedNessArena _PeakedArena;
        
		public LJUIPanelArenaShare (int id): base(id)
		{
		}

		#region base
		public override void IntialValues ()
		{
			_btnReplay = FindWidget<LJUIButton> ("LJUIButtonRepeat");
            _btnShareToInternet = FindWidget<LJUIButton>("LJUIButtonShareFriend");
            _btnShareToWorld = FindWidget<LJUIButton>("LJUIButtonShareWorld");
            _btnShareToAlliance = FindWidget<LJUIButton>("LJUIButtonShareAlliance");
            
            _btnReplay.AddMsgHandler((data) => OnBtnReplayClick(data as object));
            _btnShareToInternet.AddMsgHandler((data) => OnBtnShareToInternetClick(data as object));
            _btnShareToWorld.AddMsgHandler((data) => OnBtnShareToWorldClick(data as object));
            _btnShareToAlliance.AddMsgHandler((data) => OnBtnShareToAllianceClick(data as object));
			
			// Registered here rather than in Show, so it stays registered from setup until Destroy
			// removes it.
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtAddChangeHandler (LJDataGlobal.IdDtPlayerMe, OnDataChange));
		}
		
		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show (arg))
				return false;
			
			// Every query below shares OnDataQuery as its callback, which tells the answers apart
			// by their runtime type.
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtQuery (LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase (), new LJDtPlayerMe.QPChatInfo ()));
            
            // ResourceWar mode queries nothing beyond the player data, so OnDataQuery fills the
            // buttons as soon as that answer arrives.
            if(LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.Arena)
            {
               LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtQuery (LJDataGlobal.IdDtArena, OnDataQuery, new LJDtArena.QPArenaBase ()));
            }
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.Peaked)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery, new LJDtPeakedNessArena.QPPeakedNessArenaRecord()));
            }
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.ResourceWar)
            {
                // Destroy removes this change handler along with the LJDtPlayerMe one.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));
                // Asks for the war info of LJUIDataResourceFight.Instance.RecordIndex; it comes
                // back through OnDataChange as OPCharResourceGetWarInfoNotice.
                LJDtResourceFight.OPCharResourceGetWarInfo resouceWarInfo = new LJDtResourceFight.OPCharResourceGetWarInfo();
                resouceWarInfo.RecodeId = LJUIDataResourceFight.Instance.RecordIndex ;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtResourceFight, resouceWarInfo));
            }
			return true;
		}
		
		public override void Destroy ()
		{
			// While the scale animation is running, this only sets delayDestroy and returns, so
			// the handlers stay registered until a later call gets past this check.
			if (!isScaleDone) 
			{
				delayDestroy = true;
				return;
			}    
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtDelChangeHandler (LJDataGlobal.IdDtPlayerMe, OnDataChange));
			// Sent in every mode, including modes where Show never registered this handler.
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtDelChangeHandler (LJDataGlobal.IdDtResourceFight, OnDataChange));
			
			_btnReplay = null;
			_btnShareToInternet = null;
			_btnShareToWorld = null;
            _btnShareToAlliance = null;
			_dtPlayerMe = null;
            _dtArena = null;
			
			base.Destroy ();
		}
		
		#endregion
		
		#region callback
		
	
		/// <summary>
		/// Example in Arena mode: the player answer arrives first, _dtArena is still null and
		/// nothing happens; when the arena answer arrives, both are set and FillData runs.
		/// </summary>
		void OnDataQuery(LJData data)
		{
            if (data is LJDtArena)
            {
                _dtArena = data as LJDtArena;
            }
			if (data is LJDtPlayerMe)
			{
				_dtPlayerMe = data as LJDtPlayerMe;
			}
            if (data is LJDtPeakedNessArena)
            {
                _PeakedArena = data as LJDtPeakedNessArena;
            }
            
            if(LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.Arena)
            {
                if (_dtArena != null && _dtPlayerMe != null)
			      FillData ();  
            }
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.Peaked)
            {
                if (_PeakedArena != null && _dtPlayerMe != null)
			      FillData ();
            }
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.ResourceWar)
            {
                if (_dtPlayerMe != null)
			      FillData ();
            }
		}
		
		/// <summary>
		/// Change callback for both player data and resource-fight data, since both registrations
		/// pass this method; each entry in changeParams is checked by type.
		/// </summary>
		void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
            if (data is LJDtPlayerMe)
			{
                for (int i = 0; i < changeParams.Count; ++i)
                {
                    LJDtOperationParam param = changeParams[i];
                    // Each share result in the batch shows the success dialog and closes the
                    // record and share-chat panels.
                    if(param is LJDtPlayerMe.OPReportShareRes)
                    {
                        string myResString = LJUIUtils.Instance.GetString("SucceedShare");
                                string textYes = LJUIUtils.Instance.GetString("Yes");
                               LJUIUtils.Instance.ShowUIDialog(myResString, textYes, string.Empty, DialogStyle.OK, null, false);
                               LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaRecord);
                               LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide( LJUIGlobal.IdUIArenaShareChat));
                    }
                }
			}
            if (data is LJDtResourceFight)
            {
                LJPDtResourceFight dataTemp = data as LJPDtResourceFight;
                for(int i = 0; i < changeParams.Count; ++i)
                {
                    LJDtOperationParam param = changeParams[i];
                    if(param is LJDtResourceFight.OPCharResourceGetWarInfoNotice)
                    {
                        LJDtResourceFight.OPCharResourceGetWarInfoNotice opParam = param as LJDtResourceFight.OPCharResourceGetWarInfoNotice;
                        // The prepare result is created on first use and then reused, with only
                        // its challenger, accepter and random-speed fields overwritten.
                        if(LJUIDataResourceFight.Instance.FightePrepareResult == null)
                        {
                            LJUIDataResourceFight.Instance.FightePrepareResult = new LJFightePrepareResultBaseProtocol();
                        }
                        LJUIDataResourceFight.Instance.FightePrepareResult.Challenger = opParam.Challenger;
                        LJUIDataResourceFight.Instance.FightePrepareResult.Accepter = opParam.Defender;
                        LJUIDataResourceFight.Instance.FightePrepareResult.RandomSpeed = opParam.RandomSpeed;
                        // The fight helper receives the operate message that the ResourceAutoFight
                        // replay started by the replay button runs from.
                        LJUIHelperFight.Instance.FighteEndBase = opParam.OperateMsg;
                        // Both sides are parsed from the stored prepare result, and CharId is then
                        // taken from the parsed challenger.
                        LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo = LJParsePlayerTools.ParsePlayer(LJUIDataResourceFight.Instance.FightePrepareResult.Challenger);
                        LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo = LJParsePlayerTools.ParsePlayer(LJUIDataResourceFight.Instance.FightePrepareResult.Accepter);
                        LJUIDataResourceFight.Instance.CharId = LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo.Player.CharId;
                        // Each old hero list is emptied before it is replaced by the list
                        // converted from the freshly parsed hero info.
                        if (LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros != null) LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros.Clear();
                        LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros = dataTemp.ConvertRecordHero(LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo);
                        if (LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros != null) LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros.Clear();
                        LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros = dataTemp.ConvertRecordHero(LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo);
                        // Only nonzero item ids are stored, under keys "1" and "2". Keys left over
                        // from an earlier record are cleared first.
                        if(LJUIDataResourceFight.Instance.WarItems != null)
                        {
                            LJUIDataResourceFight.Instance.WarItems.Clear();
                        }
                        // With no UserItem on the defender, WarItems is left empty, or null if it
                        // was never created.
                        if(LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem != null)
                        {
                            if(LJUIDataResourceFight.Instance.WarItems == null)
                            {
                                LJUIDataResourceFight.Instance.WarItems = new Dictionary<string, int>();
                            }
                            if(LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId1 != 0)
                            {
                                LJUIDataResourceFight.Instance.WarItems["1"] = LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId1;
                            }
                            if(LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId2 != 0)
                            {
                               LJUIDataResourceFight.Instance.WarItems["2"] = LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.UserItem.ItemId2; 
                            }
                        }
                    }
                }
            }
		}

		#endregion

        #region EventCallBack
        /// <summary>
        /// All three share buttons are disabled first and then only world and alliance are
        /// re-enabled by condition, so the friend-share button stays disabled after this method.
        /// </summary>
        private void FillData()
        {
            _btnShareToInternet.SetEnable(false);
            _btnShareToAlliance.SetEnable(false);
            _btnShareToWorld.SetEnable(false);
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.Peaked)
            {
                // The replay button is hidden in Peaked mode, where this panel never queries arena
                // data for the Arena replay branch.
                _btnReplay.Visible = false;
            }
            // World sharing is enabled only when the player passes CheckWorldChatLevel.
            if (_dtPlayerMe.CheckWorldChatLevel())
            {
                _btnShareToWorld.SetEnable(true);
            }

            // A nonzero AllianceId enables alliance sharing; zero leaves that button disabled.
            if (_dtPlayerMe.AllianceId != 0)
            {
                _btnShareToAlliance.SetEnable(true);
            }
        }

        /// <summary>
        /// 游戏回放
        /// </summary>
        /// <param name="data"></param>
        private void OnBtnReplayClick(object data)
        {
            // The resource-war replay closes this panel and the two plunder panels, then starts a
            // ResourceAutoFight from the data stored by OnDataChange.
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.ResourceWar)
            {
              LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaShare);
              LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);
              LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderRecord);
              LJUIHelperFight.Instance.GoToFight(LJFightType.ResourceAutoFight, string.Empty);
               return;
            }
            
            // Only the Arena branch reaches this point, and it needs the arena data queried in
            // Show.
            if (_dtArena == null)
                return;
            
            
            // The replay request for the selected record goes to the arena data before the
            // PvpReplayFight is started.
            LJDtArena.OPArenaReplayRecord param = new LJDtArena.OPArenaReplayRecord ();
            param.RecordIndex = LJUIDataArena.Instance.RecordIndex;
            LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtOperation (LJDataGlobal.IdDtArena, param));
            LJUIHelperFight.Instance.GoToFight(LJFightType.PvpReplayFight, string.Empty);
        }
		
		/// <summary>
		/// 消息分享到好友
		/// </summary>
		/// <param name="data"></param>
		private void OnBtnShareToInternetClick(object data)
		{
			// The share-chat panel reads ShareType when its send button is pressed, so it must be
			// set before that panel opens.
			LJUIDataArena.Instance.ShareType = LJUIDataArena.LJShareType.Internet;
			
			ShowShareChatPanel();
			
		}
			
		/// <summary>
		/// 消息分享到世界
		/// </summary>
		/// <param name="data"></param>
		private void OnBtnShareToWorldClick(object data)
		{
            // cost is filled by CheckWorldChatRemainTime and is also used in the purchase dialog
            // when no world-chat uses remain.
            int cost;
            if (_dtPlayerMe.CheckWorldChatRemainTime(out cost) > 0)
            {
                // With uses left, a send still in cooldown shows CHAT_SEND_TOO_FAST instead of
                // opening the chat panel.
                if (_dtPlayerMe.CheckWorldChatInCD())
                {
                    LJUIUtils.Instance.ShowUIErrorInfo( (int)LJErrorCode.CHAT_SEND_TOO_FAST, string.Empty);
                }
                else
                {
                    LJUIDataArena.Instance.ShareType = LJUIDataArena.LJShareType.World;
                    ShowShareChatPanel();
                }
            }
            else
            {
                // The dialog text is filled with the cost as its only argument.
                string str = LJUIUtils.Instance.GetString("needBuyChatTimes", new string[] { cost.ToString() });
                string btnYes = LJUIUtils.Instance.GetString("Yes");
                string btnNo = LJUIUtils.Instance.GetString("No");
                LJUIUtils.Instance.ShowUIDialog(
                    str,
                    btnYes,
                    btnNo,
                    DialogStyle.OK_CLOSE,
                    (obj) =>
                    {
                        // Only the Ok choice continues. With cost 10, a Diamond count of 10 passes
                        // the >= check and opens the chat panel, while 9 shows
                        // CHAT_DIAMOND_NOT_ENOUGH.
                        if (LJUIDataDialog.Instance.operate == OperateType.Ok)
                        {
                            if (_dtPlayerMe.Diamond >= cost)
                            {
                                LJUIDataArena.Instance.ShareType = LJUIDataArena.LJShareType.World;
                                ShowShareChatPanel();
                            }
                            else
                                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.CHAT_DIAMOND_NOT_ENOUGH, string.Empty);
                        }
                    },
                    false
                );
            }
		}

        /// <summary>
        /// 消息分享到战盟
        /// </summary>
        /// <param name="data"></param>
        private void OnBtnShareToAllianceClick(object data)
        {
            // Always available here; whether the button can be pressed is decided by FillData from
            // AllianceId.
            LJUIDataArena.Instance.ShareType = LJUIDataArena.LJShareType.Alliance;
            ShowShareChatPanel();
        }


        /// <summary>
        /// Opens the share-chat panel as a modal that does not close automatically, so it stays up
        /// until it hides itself or the share result closes it.
        /// </summary>
        private void ShowShareChatPanel()
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
			arg.IsModel = true;
			arg.IsCloseAuto = false;
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new  LJMsgUIShow(LJUIGlobal.IdUIArenaShareChat, arg));
        }
        #endregion

	}

}
