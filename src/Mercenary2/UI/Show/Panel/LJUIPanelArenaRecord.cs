/*
 * Shows the player's arena battle history in a fixed pool of row widgets. IntialValues builds the
 * rows once and wires each row's share button. OnPanelShow asks the data layer for the player's
 * own data and for the arena records, and OnDataQuery caches whichever answer arrives, filling
 * rows only once both are held. FillData shows, for each record the player took part in, the
 * opponent's side of the match, and the record index kept on each row is what the share button
 * passes to the share panel through LJUIDataArena.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelArenaRecord : LJUIPanel
	{
		/// <summary>
		/// Number of row widgets created and wrapped; FillData writes one row per shown record into
		/// these slots in order.
		/// </summary>
		private const int ItemCount = 10;
		/// <summary>
		/// Row prefab name; each row is looked up as this name plus its slot index, e.g. slot 3 is
		/// "LJUIButtonRecordList3".
		/// </summary>
		private const string ItemName = "LJUIButtonRecordList";

		private LJUIScrollist _scrollList;
		private GameObject _scrollListGo;
		private LJDtArena _dtArena;
		private LJDtPlayerMe _dtPlayerMe;
		/// <summary>
		/// Row slots in creation order. A slot's position is not a record position: rows are filled
		/// newest-first and skipped records take no slot, so each wrapper keeps its own
		/// RecordIndex.
		/// </summary>
		private List<RecordPlayerWrapper> _recordPlayers = new List<RecordPlayerWrapper>();

		public LJUIPanelArenaRecord(int id)
			: base(id)
		{
		}

		public override void IntialValues()
		{
			_scrollList = FindWidget<LJUIScrollist>("ScrollPanel");
			_scrollListGo = FindChild("LJUIScrollPanelLevelUp", cachedTransform).gameObject;
			// Kept hidden until FillData has populated the rows and shows the list again.
			UIUtils.SetActive(_scrollListGo, false);
			_scrollList.CreateItems(ItemCount, ItemName);
			for (int i = 0; i < ItemCount; ++i)
			{
				string itemName = ItemName + i;
				RecordPlayerWrapper wrapper = new RecordPlayerWrapper();
				wrapper.Go = FindChild(itemName, cachedTransform).gameObject;
				wrapper.LabelPlayerLevel = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelLevelInfo");
				wrapper.LabelPlayerName = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelArmyName");
				wrapper.LabelRankNum = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelChange");
				wrapper.LabelFightTime = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelFightTime");
				wrapper.ImgPhoto = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon");
				wrapper.ImgSide = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageQualityGray");
				wrapper.ImgWin = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageWin");
				wrapper.ImgLose = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageLose");
				wrapper.ImgRankUp = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageRankUp");
				wrapper.ImgRankDown = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageRankDown");
				// The share button is the row's root widget; its userData holds the slot index as
				// a string, which OnClickBtnShare converts back.
				LJUIButton btnShare = FindWidget<LJUIButton>(itemName, null);
				btnShare.userData = i.ToString();
				btnShare.AddMsgHandler(OnClickBtnShare);
				_recordPlayers.Add(wrapper);
			}
		}

		public override void OnPanelShow()
		{
			// Both queries answer through OnDataQuery, in either order.
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, 
					OnDataQuery, new LJDtPlayer.QPHero()));
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtArena, 
					OnDataQuery, new LJDtArena.QPArenaRecord()));
		}

		public override void Destroy()
		{
			// While scaling is unfinished, only delayDestroy is set and every reference is kept.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			_scrollList = null;
			_scrollListGo = null;
			_dtArena = null;
			_dtPlayerMe = null;
			if (_recordPlayers != null)
			{
				for (int i = 0; i < _recordPlayers.Count; ++i)
				{
					_recordPlayers[i].Release();
					_recordPlayers[i] = null;
				}
				_recordPlayers.Clear();
				_recordPlayers = null;
			}
			base.Destroy();
		}

		private void OnDataQuery(LJData data)
		{
			if (data is LJDtArena)
			{
				_dtArena = data as LJDtArena;
			}
			if (data is LJDtPlayerMe)
			{
				_dtPlayerMe = data as LJDtPlayerMe;
			}
			if (_dtArena != null && _dtPlayerMe != null)
			{
				// The last record is treated as the newest; if its id differs from the stored one
				// and the player was not its challenger, the notice flag is raised and the id
				// stored so the same record does not raise it twice.
				if (_dtArena.RecordData != null && _dtArena.RecordData.Count > 0)
				{
					string id = _dtArena.RecordData[_dtArena.RecordData.Count - 1].Id;
					if (id != LJPlayerSetting.Instance.ArenaRecordId && _dtPlayerMe.CharId != _dtArena.RecordData[_dtArena.RecordData.Count - 1].ChalengerId)
					{
						LJPlayerSetting.Instance.ArenaRecordNotice = true;
						LJPlayerSetting.Instance.ArenaRecordId = id;
					}
				}
				// Runs on every answer once both are cached, so a later query answer refreshes the
				// rows.
				FillData();
			}
		}

		void FillData()
		{
			string playerId = _dtPlayerMe.CharId;
			// Every slot is hidden first so rows left from an earlier, longer fill do not stay
			// visible.
			for (int i = 0; i < _recordPlayers.Count; ++i)
			{
				_recordPlayers[i].Clear();
			}
			int recordIndex = 0;
			// Walking backwards puts the last, newest record into slot 0.
			for (int i = _dtArena.RecordData.Count - 1; i >= 0; --i)
			{
				int index = i;
				LJArenaRecordInfo info = _dtArena.RecordData[index];
				// Records missing either side's id are skipped and take no slot.
				if (string.IsNullOrEmpty(info.ChalengerId) || string.IsNullOrEmpty(info.DefenderId))
				{
					continue;
				}
				string enemyPlayerId;
				string enemyPlayerName;
				int enemyPlayerPhoto;
				int enemyPlayerLevel;
				bool enemyIsVip;
				int rankNum;
				//我是挑战方
				if (playerId == info.ChalengerId)
				{
					enemyPlayerId = info.DefenderId;
					enemyPlayerName = info.DefenderName;
					enemyPlayerPhoto = info.DefenderIcon;
					enemyPlayerLevel = info.DefenderLevel;
					enemyIsVip = info.DefenderVip != LJVipRankEnum.None;
					rankNum = info.ChallengerRank;
				}//我是防守方
				else if (playerId == info.DefenderId)
				{
					enemyPlayerId = info.ChalengerId;
					enemyPlayerName = info.ChalengerName;
					enemyPlayerPhoto = info.ChallengerIcon;
					enemyPlayerLevel = info.ChallengerLevel;
					enemyIsVip = info.ChallengerVip != LJVipRankEnum.None;
					rankNum = info.DefenderRank;
				}
				else
				{
					// Records where the player is neither side are skipped and take no slot.
					continue;
				}
				bool isWin = (info.WinerId == playerId);
				string fightTime;
				// Only the largest nonzero unit is shown: 1 day 5 hours gives the day string with
				// "1", 0 days 3 hours 40 minutes gives the hour string with "3", and 25 minutes
				// gives "25".
				TimeSpan interval = LJTime.ServerTime - info.ChallengeTime;
				int allDay = interval.Days;
				int allHour = interval.Hours;
				int allMin = interval.Minutes;
				if (allDay != 0)
				{
					fightTime = LJUIUtils.Instance.GetString("TimeDayBefore", allDay.ToString());
				}
				else if (allHour != 0)
				{
					fightTime = LJUIUtils.Instance.GetString("TimeHourBefore", allHour.ToString());
				}
				else
				{
					// Clamping keeps a challenge time slightly ahead of server time from showing a
					// negative minute count.
					if (allMin < 0)
					{
						allMin = 0;
					}
					fightTime = LJUIUtils.Instance.GetString("TimeMinBefore", allMin.ToString());
				}
				_recordPlayers[recordIndex].FillData(index, enemyPlayerId, enemyIsVip, enemyPlayerPhoto, enemyPlayerLevel, enemyPlayerName, rankNum, fightTime, isWin);
				recordIndex++;
			}
			// Layout is redone after rows were shown or hidden, then the list hidden in
			// IntialValues is shown.
			_scrollList.RefreshLayoutNoDelay();
			UIUtils.SetActive(_scrollListGo, true);
		}

		void OnClickBtnShare(object data)
		{
			LJUIButton btn = data as LJUIButton;
			// The slot index maps to that slot's RecordIndex, the position in RecordData the share
			// panel reads.
			int index = Convert.ToInt32(btn.userData);
			LJUIDataArena.Instance.RankType = LJUIDataArena.LJRankType.Arena;
			LJUIDataArena.Instance.RecordIndex = _recordPlayers[index].RecordIndex;
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaShare, true, true, false, null);
		}
		#region RecordPlayerWrapper
		/// <summary>
		/// Holds one row's widgets and the record and opponent it currently shows.
		/// </summary>
		private class RecordPlayerWrapper
		{
			public int RecordIndex;
			public string PlayerId;
			public GameObject Go;
			public LJUILabel LabelPlayerLevel;
			public LJUILabel LabelPlayerName;
			public LJUILabel LabelRankNum;
			public LJUILabel LabelFightTime;
			public LJUIImage ImgPhoto;
			public LJUIImage ImgSide;
			public LJUIImage ImgWin;
			public LJUIImage ImgLose;
			public LJUIImage ImgRankUp;
			public LJUIImage ImgRankDown;

			public void FillData(int recordIndex, string enemyPlayerId, bool enemyIsVip, int enemyPhotoId, int enemyPlayerLevel,
				string enemyPlayerName, int rankNum, string fightTime, bool isWin)
			{
				RecordIndex = recordIndex;
				PlayerId = enemyPlayerId;
				UIUtils.SetActive(Go, true);
				if (LabelPlayerLevel != null)
				{
					LabelPlayerLevel.SetText(enemyPlayerLevel.ToString());
				}
				if (LabelPlayerName != null)
				{
					LabelPlayerName.SetText(enemyPlayerName);
				}
				if (LabelRankNum != null)
				{
					LabelRankNum.SetText(rankNum.ToString());
				}
				if (LabelFightTime != null)
				{
					LabelFightTime.SetText(fightTime);
				}
				if (ImgPhoto != null)
				{
					ImgPhoto.SetIcon(enemyPhotoId);
				}
				if (ImgSide != null)
				{
					if (enemyIsVip)
					{
						ImgSide.SetSpriteByName("UINewIconVipSide");
					}
					else
					{
						ImgSide.SetSpriteByName("UINewIconHeroQuality1");
					}
				}
				// A win shows the win and rank-up icons; a loss shows the lose and rank-down
				// icons.
				if (isWin)
				{
					ImgWin.Visible = true;
					ImgLose.Visible = false;
					ImgRankUp.Visible = true;
					ImgRankDown.Visible = false;
				}
				else
				{
					ImgWin.Visible = false;
					ImgLose.Visible = true;
					ImgRankUp.Visible = false;
					ImgRankDown.Visible = true;
				}
			}

			/// <summary>
			/// Only hides the row; old texts and RecordIndex stay until the next FillData.
			/// </summary>
			public void Clear()
			{
				UIUtils.SetActive(Go, false);
			}

			/// <summary>
			/// Labels are only dropped, while every image still held is destroyed before its
			/// reference is cleared.
			/// </summary>
			public void Release()
			{
				Go = null;
				LabelPlayerLevel = null;
				LabelPlayerName = null;
				LabelRankNum = null;
				LabelFightTime = null;
				if (ImgPhoto != null)
				{
					ImgPhoto.Destroy();
					ImgPhoto = null;
				}
				if (ImgSide != null)
				{
					ImgSide.Destroy();
					ImgSide = null;
				}
				if (ImgWin != null)
				{
					ImgWin.Destroy();
					ImgWin = null;
				}
				if (ImgLose != null)
				{
					ImgLose.Destroy();
					ImgLose = null;
				}
				if (ImgRankUp != null)
				{
					ImgRankUp.Destroy();
					ImgRankUp = null;
				}
				if (ImgRankDown != null)
				{
					ImgRankDown.Destroy();
					ImgRankDown = null;
				}
			}
		}
		#endregion

	}
}
