/*
 * Modal panel where the player types a message to go with a shared battle report. Show queries
 * player chat info and arena data, plus peaked-arena data when that function is open, and
 * OnDataQuery caches each answer and clears the input. The send button builds an OPReportShare
 * from LJUIDataArena.Instance.RankType and ShareType and sends it to the player data. In Arena and
 * Peaked modes the panel hides itself after sending. In ResourceWar mode it returns without hiding
 * and is closed by the share-result handling in LJUIPanelArenaShare.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelArenaShareChat : LJUIPanel
	{
		#region element
		public LJUILabel _labelTitleDic;
        public LJUILabel _labelInfo;
        public LJUIInput _input;
		public LJUIButton _btnYes;
		public LJUIButton _btnNo;
		
		public const string BtnYesEvent = "BtnYesEvent";
		public const string BtnNoEvent = "BtnNoEvent";
		
		#endregion
		
		/// <summary>
		/// Cached by OnDataQuery. The Arena and Peaked send paths need both the player data and the
		/// arena data before they do anything.
		/// </summary>
		LJDtPlayerMe _dtPlayerMe;
		LJDtArena _dtArena;
		/// <summary>
		/// Stays null when the SublimeArena function is closed, because Show then never queries it,
		/// and a Peaked send does nothing.
		/// </summary>
		LJDtPeakedNessArena _dtPeakedArena;
		
		public LJUIPanelArenaShareChat (int id): base(id)
		{
		}


		#region base
		public override void IntialValues ()
		{
			_labelTitleDic = FindWidget<LJUILabel> ("LJUILabelShare");
            _labelInfo = FindWidget<LJUILabel>("LJUILabelShareVsValue");
			_input = FindWidget<LJUIInput> ("LJUIInputShare");

			_btnYes = FindWidget<LJUIButton> ("LJUIButtonOk");
			_btnNo = FindWidget<LJUIButton> ("LJUIButtonClose");
			_btnYes.AddMsgHandler ((data) => OnBtnYesClick (data as object));
			_btnNo.AddMsgHandler ((data) => OnBtnNoClick (data as object));
		}
		
		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show (arg))
				return false;

			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtQuery (LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayerMe.QPChatInfo ()));
			LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtQuery (LJDataGlobal.IdDtArena, OnDataQuery, new LJDtArena.QPArenaBase ()));
			
			// CheckIsOpenJustRet gates the peaked query on the SublimeArena function being open.
			if(LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.SublimeArena))
			    LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtQuery (LJDataGlobal.IdDtPeakedness, OnDataQuery, new LJDtPeakedNessArena.QPPeakedNessArenaRecord ()));
			return true;
		}
		
		public override void Destroy ()
		{
			if (!isScaleDone) 
			{
				delayDestroy = true;
				return;
			}
			_labelTitleDic = null;
            _labelInfo = null;
			_input = null;
			_btnYes = null;
			_btnNo = null ;
			
			_dtPlayerMe = null;
			_dtArena = null;
			
			base.Destroy ();
		}
		
		#endregion
		
		#region callback
		
		
		void OnDataQuery(LJData data)
		{
			if (data is LJDtPlayerMe) 
			{
				_dtPlayerMe = data as LJDtPlayerMe;
			}
			
			if (data is LJDtArena) 
			{
				_dtArena = data as LJDtArena;
			}
			if (data is LJDtPeakedNessArena) 
			{
				_dtPeakedArena = data as LJDtPeakedNessArena;
			}

            // In ResourceWar mode every query answer clears the input, so the two answers from
            // Show clear it twice. Other modes clear it once both the player data and the arena
            // data have arrived.
            if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.ResourceWar)
            {
                FillData();
            }
			else if(_dtPlayerMe != null && _dtArena != null)
			    FillData ();
		}

		#endregion
		
		#region EventCallBack

        void FillData()
        {
            _input.ClearText();
        }

		/// <summary>
		/// 消息发送
		/// </summary>
		/// <param name="data"></param>
		void OnBtnYesClick(object data)
		{
            // The ResourceWar path takes the record id and both names from LJUIDataResourceFight,
            // which the share panel's OnDataChange filled from the war-info notice.
            if(LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.ResourceWar)
            {
                //修改为从LJUIDataResourceFight中获取录像id信息
                LJDtPlayerMe.OPReportShare param = new LJDtPlayerMe.OPReportShare();
                param.Type = LJBattleReportTypeEnum.ResourceWar;
                param.DataId = LJUIDataResourceFight.Instance.RecordIndex;
                // Only Alliance and World set a channel here; for any other ShareType,
                // ReportChannel is not assigned.
                if(LJUIDataArena.Instance.ShareType == LJUIDataArena.LJShareType.Alliance)
                {
                    param.ReportChannel = LJChatChannelTypeEnum.Alliance;
                }
                else if(LJUIDataArena.Instance.ShareType == LJUIDataArena.LJShareType.World)
                {
                    param.ReportChannel = LJChatChannelTypeEnum.World;
                }
                param.UserNameAttack = LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo.Player.CharName;
                // When IsCryptonym is set, the attacker's name is replaced by "???" and the
                // defender's name is sent unchanged.
                if(LJUIDataResourceFight.Instance.IsCryptonym)
                {
                    param.UserNameAttack = "???";
                }
                param.UserNameDefense = LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo.Player.CharName;
                param.ChatContent = _input.GetText();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
                return;
            }
			//记录消息分享
			if (_dtArena == null)
				return;
			
			if (_dtPlayerMe == null)
				return;
			
			// 如果是无尽战场
			if (LJUIDataArena.Instance.RankType == LJUIDataArena.LJRankType.Peaked) 
			{
				if (_dtPeakedArena == null)
				    return;
				if (LJUIDataArena.Instance.ShareType == LJUIDataArena.LJShareType.World) 
				{
					// The record is looked up by CurPeakRecordIndex, but DataId comes from
					// CurShaerPeakedRecord. If the lookup returns null, nothing is sent, yet the
					// panel still hides below.
					LJWarRecodeInfo record2 = _dtPeakedArena.GetRecord (LJUIDataArena.Instance.CurPeakRecordIndex);
					if (record2 != null) 
					{
						LJDtPlayerMe.OPReportShare param = new LJDtPlayerMe.OPReportShare ();
						param.Type = LJBattleReportTypeEnum.Peaked;
						param.DataId = LJUIDataArena.Instance.CurShaerPeakedRecord;
						param.ReportChannel = LJChatChannelTypeEnum.World;
						param.UserNameAttack = record2.ChallengerName;
						param.UserNameDefense = record2.DefenderName;
						param.ChatContent = _input.GetText ();
						LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtOperation (LJDataGlobal.IdDtPlayerMe, param));
					}
				}
				
				if (LJUIDataArena.Instance.ShareType == LJUIDataArena.LJShareType.Alliance) 
				{
					LJWarRecodeInfo record3 = _dtPeakedArena.GetRecord (LJUIDataArena.Instance.CurPeakRecordIndex);
					if (record3 != null) 
					{
						LJDtPlayerMe.OPReportShare param = new LJDtPlayerMe.OPReportShare ();
						param.Type = LJBattleReportTypeEnum.Peaked;
						param.DataId = LJUIDataArena.Instance.CurShaerPeakedRecord;
						param.ReportChannel = LJChatChannelTypeEnum.Alliance;
						param.UserNameAttack = record3.ChallengerName;
						param.UserNameDefense = record3.DefenderName;
						param.ChatContent = _input.GetText ();
						LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtOperation (LJDataGlobal.IdDtPlayerMe, param));
					}		
				}
			}
			else 
			{
				// The Arena path looks up the record by RecordIndex and sends its Id. A ShareType
				// other than World or Alliance sends nothing but still hides the panel.
				if (LJUIDataArena.Instance.ShareType == LJUIDataArena.LJShareType.World) 
				{
					LJArenaRecordInfo record = _dtArena.GetRecord (LJUIDataArena.Instance.RecordIndex);
					LJDtPlayerMe.OPReportShare param = new LJDtPlayerMe.OPReportShare ();
					param.Type = LJBattleReportTypeEnum.Arena;
					param.DataId = record.Id;
					param.ReportChannel = LJChatChannelTypeEnum.World;
					param.UserNameAttack = record.ChalengerName;
					param.UserNameDefense = record.DefenderName;
					param.ChatContent = _input.GetText ();
					LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtOperation (LJDataGlobal.IdDtPlayerMe, param));	
				}
				
				if (LJUIDataArena.Instance.ShareType == LJUIDataArena.LJShareType.Alliance) 
				{
					LJArenaRecordInfo record = _dtArena.GetRecord (LJUIDataArena.Instance.RecordIndex);
					LJDtPlayerMe.OPReportShare param = new LJDtPlayerMe.OPReportShare ();
					param.Type = LJBattleReportTypeEnum.Arena;
					param.DataId = record.Id;
					param.ReportChannel = LJChatChannelTypeEnum.Alliance;
					param.UserNameAttack = record.ChalengerName;
					param.UserNameDefense = record.DefenderName;
					param.ChatContent = _input.GetText ();
					LJGame.Instance.SendMessage (this, MsgTarget.Data, new LJMsgDtOperation (LJDataGlobal.IdDtPlayerMe, param));	
				}
			}
			HidePanel();
		}
		
		void OnBtnNoClick(object data)
		{
			HidePanel();
		}

		
		/// <summary>
		/// Hides through a UI message that carries this panel's id, the same message the share
		/// panel sends after a share succeeds.
		/// </summary>
		void HidePanel()
		{
			LJGame.Instance.SendMessage (this, MsgTarget.UI, new LJMsgUIHide( LJUIGlobal.IdUIArenaShareChat));
		}
		
		#endregion
	}

}
