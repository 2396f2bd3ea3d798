/*
 * Shows the enemy team for the current maze item: up to five monster slots with icon, quality
 * frame and stars, plus the strength cost and reward text. Setup finds the slot widgets and sends
 * three asynchronous data queries. Each reply lands in OnDataQuery, and the slots are filled only
 * once the monster config, the team config and the player data have all arrived. Clicking an icon
 * stores its encoded data and slot geometry in shared tip data and raises TipsBtnClickEvent. The
 * start button hides this panel and opens the fight choice panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelMazeEnemyTroops : LJUIPanel
	{
		public LJUIPanelMazeEnemyTroops(int id)
			: base(id)
		{

		}

		/// <summary>
		/// Holds the values copied from one monster table row, so that the team can be sorted
		/// before the values are bound to slots.
		/// </summary>
		private class MonsterPair
		{
			public bool IsBoss;
			public int MonsterType;
			public int MonsterId;
			public int MonsterIconId;
			public int MonsterQuality;
			public int MonsterLevel;
			public int StarCount;
			public int CfgIndex { get; set; }
			public float TotalHp;

			public MonsterPair(bool isBoss, int monsterType, int monsterId, int monsterIconId, int monsterQuality, int monsterLevel, int starCount, float totalHp)
			{
				IsBoss = isBoss;
				MonsterType = monsterType;
				MonsterId = monsterId;
				MonsterIconId = monsterIconId;
				MonsterQuality = monsterQuality;
				MonsterLevel = monsterLevel;
				StarCount = starCount;
				TotalHp = totalHp;
			}
		}

		/// <summary>
		/// Holds the widget references for one display slot, which FindMonsterWeight looks up by
		/// index-suffixed names.
		/// </summary>
		private class MonsterWrapper
		{
			public int MonsterId;
			public GameObject Go;
			public LJUIButton IconBtn;
			public LJUIImage IconPhoto;
			public LJUIImage IconQuality;
			public LJUILabel DeadDesc;
			public string TableName;
			/// <summary>
			/// Five entries, one for each star widget that FindMonsterWeight finds in the slot.
			/// </summary>
			public LJUIImage[] IconStar = new LJUIImage[5];

			/// <summary>
			/// Shows the slot and binds one monster to it, including the key string that
			/// OnIconBtnClick later parses.
			/// </summary>
			public void FillData(LJUIPanel panel, int monsterId, int monsterIconId, int monsterQuality, int monsterLevel, int starCount, string monsterType, int index)
			{
				MonsterId = monsterId;
				UIUtils.SetActive(Go, true);
				if (IconPhoto != null)
				{
					IconPhoto.SetIcon(monsterIconId);
					// Format is id|quality|level|type|index. For example, a quality 4, level 30
					// boss with id 1203 in slot 0 gives "1203|4|30|boss|0". This is set only when
					// IconPhoto exists, so a slot without a photo keeps its previous userData.
					IconBtn.userData = monsterId.ToString() + "|" + monsterQuality.ToString() + "|" + monsterLevel.ToString() + "|" + monsterType+"|"+index;
				}

				if (IconQuality != null)
					IconQuality.SetSpriteByName("UINewIconHeroQuality" + monsterQuality);

				// starCount 3 shows the first three stars and hides the other two; any value of 5
				// or more shows all five.
				for (int i = 0; i < 5; ++i)
				{
					LJUIImage image = IconStar[i];
					if (image != null)
					{
						if (i < starCount)
							image.SetVisible(true);
						else
							image.SetVisible(false);
					}
				}

				// Asks the panel to reset this slot's named table after the star visibility has
				// changed.
				panel.ResetNGUITable(TableName);
			}

			/// <summary>
			/// FillMonsterData calls this on every slot first, so slots with no monster stay
			/// hidden.
			/// </summary>
			public void Clear()
			{
				UIUtils.SetActive(Go, false);
			}

			/// <summary>
			/// Destroys the owned image widgets and drops the references; Destroy calls this for
			/// each slot.
			/// </summary>
			public void Release()
			{
				Go = null;
				IconBtn = null;
				if (IconPhoto != null)
				{
					IconPhoto.Destroy();
					IconPhoto = null;
				}
				if (IconQuality != null)
				{
					IconQuality.Destroy();
					IconQuality = null;
				}
				for (int i = 0; i < IconStar.Length; ++i)
				{
					(IconStar[i]).Destroy();
					IconStar[i] = null;
				}
				IconStar = null;
			}
		}

		/// <summary>
		/// The event name raised on the panel when an icon is clicked and the tip data is ready.
		/// </summary>
		public const string TipsBtnClickEvent = "TipsBtnClickEvent";

		private LJDtMonsterCfg _monsterCfg;
		private LJDtMonsterTeamCfg _monsterTeamCfg;
		private LJDtPlayerMe _playerMe;
		/// <summary>
		/// Slots in order 1 to 5; list index i is the slot index encoded at the end of userData.
		/// </summary>
		private List<MonsterWrapper> _monsterList = new List<MonsterWrapper>();
		private List<MonsterPair> monsterPairs;
		private List<MonsterPair> cfgMonster;
		private LJUILabel _labelEngraveQuantity;
		private LJUILabel _labelRewardDesc;
		private LJUIButton _btnStart;
		private bool _isHasChance = true;
		private bool _isHasStrength = true;


		/// <summary>
		/// Slots are found before the queries are sent, so any reply that completes the data can
		/// fill them.
		/// </summary>
		public override void IntialValues()
		{
			_labelEngraveQuantity = FindWidget<LJUILabel>("LJUILabelEngraveQuantity");
			_labelRewardDesc = FindWidget<LJUILabel>("LJUILabelResource");
			_btnStart = FindWidget<LJUIButton>("LJUIButtonStart");
			_btnStart.AddMsgHandler(OnNextBtnClick);
			FindMonsterWeight();
			// The replies may arrive in any order; OnDataQuery waits until it holds all three.
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonster, OnDataQuery, new LJDtQueryParam[]{new LJData.QPAll()}));
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonsterTeam, OnDataQuery, new LJDtQueryParam[]{new LJData.QPAll()}));
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtQueryParam[]{new LJDtPlayer.QPBase()}));
		}

		private void FindMonsterWeight()
		{
			// Builds names from the slot number. For i = 2, it finds "LJUIHero2", and star j = 3
			// is "3LJUIImageEnemyStar2".
			for (int i = 1; i <= 5; ++i)
			{
				MonsterWrapper wp = new MonsterWrapper();
				wp.Go = FindChild("LJUIHero" + i, cachedTransform).gameObject;
				string imgname = "LJUIImageIcon" + i;
				wp.IconPhoto = FindWidget<LJUIImage>(imgname);
				wp.IconBtn = FindWidget<LJUIButton>("LJUIButtonHeroIcon"+ i);
				wp.IconBtn.AddMsgHandler(OnIconBtnClick);
				string qualityName = "LJUIImageSide" + i;
				wp.IconQuality = FindWidget<LJUIImage>(qualityName);
				for (int j = 1; j <= 5; j++)
				{
					string starname = j + "LJUIImageEnemyStar" + i;
					wp.IconStar[j-1] = FindWidget<LJUIImage>(starname);
				}
				wp.TableName = "LJUISmallStar" + i;
				_monsterList.Add(wp);
			}
		}

		public override void Destroy()
		{
			// While scaling is unfinished, teardown is deferred by setting delayDestroy instead of
			// releasing anything now.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}

			if (_monsterList != null)
			{
				for (int i = 0; i < _monsterList.Count; ++i)
				{
					_monsterList[i].Release();
					_monsterList[i] = null;
				}
				_monsterList.Clear();
				_monsterList = null;
			}
			_labelEngraveQuantity = null;
			_labelRewardDesc = null;
			_btnStart = null;
			_monsterTeamCfg = null;
			base.Destroy();
		}

		/// <summary>
		/// Stores each reply by its type and fills the panel once all three are present; a later
		/// repeated reply fills it again.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtMonsterCfg)
				_monsterCfg = data as LJDtMonsterCfg;
			if (data is LJDtMonsterTeamCfg)
				_monsterTeamCfg = data as LJDtMonsterTeamCfg;
			if (data is LJDtPlayerMe)
				_playerMe = data as LJDtPlayerMe;

			if (_monsterCfg != null && _monsterTeamCfg != null && _playerMe != null)
				FillData();
		}

		private void FillData()
		{
			// The strength cost and reward text come from the shared maze state, not from the
			// queried data.
			_labelEngraveQuantity.SetText(LJUIDataMaze.Instance.ConsumeStrength.ToString());
			_labelRewardDesc.SetTextByKeyWord(LJUIDataMaze.Instance.RewardDesc, String.Empty, String.Empty);

			FillMonsterData();
		}

		private void FillMonsterData()
		{
			for (int i = 0; i < _monsterList.Count; i++)
			{
				_monsterList[i].Clear();
			}

			// The team row is chosen by the maze's current item id.
			LJDtMonsterTeamTab tbMonsterTeam = _monsterTeamCfg.GetTab(LJUIDataMaze.Instance.currentItemID) as LJDtMonsterTeamTab;

			// If there is no team row, every slot stays hidden.
			if (tbMonsterTeam == null)
				return;

			ushort monsterId1 = tbMonsterTeam.Monster1;
			ushort monsterId2 = tbMonsterTeam.Monster2;
			ushort monsterId3 = tbMonsterTeam.Monster3;
			ushort monsterId4 = tbMonsterTeam.Monster4;
			ushort monsterId5 = tbMonsterTeam.Monster5;

			monsterPairs = new List<MonsterPair>();
			// An id of 0 means an empty position. A missing monster row is also skipped, so the
			// list can hold fewer than five entries and later monsters move forward.
			if (monsterId1 != 0)
			{
				LJDtMonsterTab mTab = _monsterCfg.GetTab(monsterId1) as LJDtMonsterTab;
				if (mTab != null)
				{
					MonsterPair pair = new MonsterPair(mTab.Boss, mTab.MonsterType, mTab.Id, mTab.IconResId, mTab.Quality, mTab.Level, mTab.Star, mTab.Health);
					monsterPairs.Add(pair);
				}
			}

			if (monsterId2 != 0)
			{
				LJDtMonsterTab mTab = _monsterCfg.GetTab(monsterId2) as LJDtMonsterTab;
				if (mTab != null)
				{
					MonsterPair pair = new MonsterPair(mTab.Boss, mTab.MonsterType, mTab.Id, mTab.IconResId, mTab.Quality, mTab.Level, mTab.Star, mTab.Health);
					monsterPairs.Add(pair);
				}
			}
			if (monsterId3 != 0)
			{
				LJDtMonsterTab mTab = _monsterCfg.GetTab(monsterId3) as LJDtMonsterTab;
				if (mTab != null)
				{
					MonsterPair pair = new MonsterPair(mTab.Boss, mTab.MonsterType, mTab.Id, mTab.IconResId, mTab.Quality, mTab.Level, mTab.Star, mTab.Health);
					monsterPairs.Add(pair);
				}
			}
			if (monsterId4 != 0)
			{
				LJDtMonsterTab mTab = _monsterCfg.GetTab(monsterId4) as LJDtMonsterTab;
				if (mTab != null)
				{
					MonsterPair pair = new MonsterPair(mTab.Boss, mTab.MonsterType, mTab.Id, mTab.IconResId, mTab.Quality, mTab.Level, mTab.Star, mTab.Health);
					monsterPairs.Add(pair);
				}
			}
			if (monsterId5 != 0)
			{
				LJDtMonsterTab mTab = _monsterCfg.GetTab(monsterId5) as LJDtMonsterTab;
				if (mTab != null)
				{
					MonsterPair pair = new MonsterPair(mTab.Boss, mTab.MonsterType, mTab.Id, mTab.IconResId, mTab.Quality, mTab.Level, mTab.Star, mTab.Health);
					monsterPairs.Add(pair);
				}
			}

			// Compares hero2 to hero1, so true sorts before false and bosses come first. List.Sort
			// is unstable, so non-boss order may differ from team order.
			monsterPairs.Sort((hero1, hero2) =>
							  {
								  return hero2.IsBoss.CompareTo(hero1.IsBoss);
							  });

			// There are at most five pairs, so i always fits the five slots; pair i goes to slot
			// i.
			for(int i=0;i<monsterPairs.Count;++i)
			{
				MonsterPair pair = monsterPairs[i];
				if (pair.IsBoss)
					_monsterList[i].FillData(this, pair.MonsterId, pair.MonsterIconId, pair.MonsterQuality, pair.MonsterLevel, pair.StarCount, "boss", i);
				else
					_monsterList[i].FillData(this, pair.MonsterId, pair.MonsterIconId, pair.MonsterQuality, pair.MonsterLevel, pair.StarCount, "other", i);
			}
		}



		private void OnNextBtnClick(object obj)
		{
			// Hides this panel first, then opens the fight choice panel as non-modal and not
			// auto-closing.
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMazeEnemyTroops));
			LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
			arg.IsModel = false;
			arg.IsCloseAuto = false;
			LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMazeFightChoice, arg));
		}

		private void OnIconBtnClick(object obj)
		{
			LJUIButton m = (LJUIButton)obj;
			// itemKey is assigned before the empty check, so even an empty key overwrites it.
			LJUIDataSign.Instance.itemKey = m.userData;
			if (m.userData.Length == 0)
				return;
			string[] dataStr = m.userData.Split(new char[] { '|' });
			// Only a five-part key is accepted; its last part selects the slot whose position,
			// bounds size and screen position are stored for placing the tip.
			if (dataStr.Length == 5)
			{
				LJUIDataSign.Instance.TipsPosition = _monsterList[int.Parse(dataStr[4])].Go.transform.position;
				LJUIDataSign.Instance.IconSize = NGUIMath.CalculateRelativeWidgetBounds(_monsterList[int.Parse(dataStr[4])].Go.transform).size;
				LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform, LJUIDataSign.Instance.TipsPosition, false); 
			}
			else
			{
				Debug.LogError("error at panel mission info");
				return;
			}
			// Sets the tip kind to hero info before raising the event.
			LJUIDataMap.Instance.showTips = tipsType.HeroInfo;
			SendMessage(TipsBtnClickEvent);
		}
	}
}
