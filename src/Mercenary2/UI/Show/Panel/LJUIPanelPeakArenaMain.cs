/*
 * Drives the main screen of the peak arena. It shows the player's rank, remaining challenges and
 * accumulated coins, and draws three defence teams in fifteen hero slots. It also runs one action
 * button whose role switches between challenging, resetting the cooldown and buying a ticket. Data
 * arrives through asynchronous queries to the data layer, and OnDataQuery caches each answer by
 * type. Once both the arena object and the player object are cached, it redraws everything. Clicks
 * either forward a named event through SendMessage or open a confirmation dialog whose callback
 * sends an operation. Team swapping edits the cached team lists, animates clones of the two team
 * containers, and then sends the change and redraws.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// Widgets are found and handlers registered in IntialValues; every later method relies on
	/// those fields, and Destroy nulls them again.
	/// </summary>
	public class LJUIPanelPeakArenaMain : LJUIPanel
	{
		/// <summary>
		/// Listeners outside the panel match on these string values, so BtnPeakedInfo is sent as
		/// the text "BtnPeakedInfos".
		/// </summary>
		public const string BtnBackEvent = "BtnBackEvent";
		public const string BtnRankingEvent = "BtnRankingEvent";
		public const string BtnRecordEvent = "BtnRecordEvent";
		public const string BtnChallengeEvent = "BtnChallengeEvent";
		public const string BtnShopEvent = "BtnShopEvent";
		public const string BtnSwitchEvent = "BtnSwitchEvent";
		public const string BtnAdjustEvent = "BtnAdjustEvent";
		public const string BtnPeakedInfo = "BtnPeakedInfos";
		public const string BtnGetAwardEvent = "BtnGetAwardEvent";
		/// <summary>
		/// Child name of the transform that holds the moving icon clones during a team swap.
		/// </summary>
		private const string SWITCHTEAMANIMATION = "LJUIChangeTroops";
		private const string SWITCHANIMATIONNAME = "dianfengjjc_001";
        private LJUIButton _btnAdjust;
		private LJUIButton _btnSwitch;
		private LJUIButton _btnBack;
		private LJUIButton _btnRanking;
		private LJUIButton _btnInfo;
		private LJUIButton _btnRecord;
		private LJUIButton _btnShop;
		private LJUIButton _btnChallenge;
		private LJUIButton _btnGet;
		private LJUIButton _btnSwiTeam1;
		private LJUIButton _btnSwiTeam2;
		private LJUIButton _btnSwiTeam3;
		private LJUILabel _AccumulateTime;
		private LJUILabel _RemainderTimes;
		private LJUILabel _AccumulateCoin;
		private LJUILabel _Ranking;
		/// <summary>
		/// Price label and currency icon beside the action button; UpdateButtonState shows them
		/// only in the ResetCD and BuyTicket states.
		/// </summary>
		private LJUILabel _CostValue;
		private LJUIImage _CostType;
		private LJUILabel _CoolDown;
		private LJUILabel _Challenge;
        //战斗胜利
        private GameObject _EffectPanel;
        private LJUIButton _btnSuccessEff;
        private LJUIButton _btnFailEff;
        //新战报通知
        private LJUIImage _imgRecordNotice;

        //我的英雄和我的勇士
        private LJDtPlayerMe _dtPlayerMe;
        //当前状态
        private ButtonState _buttonState = ButtonState.Challenge;
        //巅峰对象
        private LJDtPeakedNessArena _Peakedness;
        //弹窗类型
        private DialogType _dialogType = DialogType.None;
		//转队状态
		private SwitchTeamState _TeamOPS = SwitchTeamState.btn_null;
		//奖励表数据
		private int MaxRewardKey = 0;
		private LJDtArenaRewardCfg _cfgArenaReward;
		/// <summary>
		/// DefendTeam holds the 15 slot wrappers built by FillDefendHeroUI: slots 0-4 are team 1,
		/// 5-9 team 2 and 10-14 team 3.
		/// </summary>
		List<DefendHeroWrapper> DefendTeam = new List<DefendHeroWrapper>();
		List<DefendHeroWrapper> DefendTeam2 = new List<DefendHeroWrapper>();
		//选中队伍
		int _CurSelectTeam = -1;

        /// <summary>
        /// The three team containers as GameObject and as Transform, in the same order;
        /// PlaySwitchTeamAnimation indexes them with the team number minus one.
        /// </summary>
        List<GameObject> _ObjPositon = new List<GameObject>();
		List<Transform> _Position = new List<Transform>();
		Transform tx_switchTeam;
        private int timeId = -1;
        Vector3 TargetPos = new Vector3(0, 452, 0);

        //保存刷新补给售价
        private int _ResetCostType, _ResetCostValue, _BuyCostType, _BuyCostValue;
        /// <summary>
        /// Set first in Destroy so that late query answers and UpdateTeamOprator return before
        /// touching the nulled widgets.
        /// </summary>
        private bool _bDestroy;
        /// <summary>
        /// Reset on each Show; it keeps a record notice raised by one query answer from being
        /// cleared by a later answer.
        /// </summary>
        private bool _recordNoticeRaised;
        /// <summary>
        /// Price tiers built once, on the first query answer, and read by GetRefreshMoney.
        /// </summary>
        private List<RefreshWrapper> _refreshWrappers;
        
		/// <summary>
		/// Duration passed to each of the two icon moves in a swap animation.
		/// </summary>
		private float switchAnimationLen = 0.3f;
		/// <summary>
		/// The swapped pair is remembered here because the animation completion callback takes no
		/// arguments.
		/// </summary>
		int _selectSrc = -1;
		int _selectDst = -1;
		/// <summary>
		/// Clones of the two team containers that do the visible moving while the real containers
		/// are hidden.
		/// </summary>
		GameObject _copy1, _copy2;
		public LJUIPanelPeakArenaMain(int id) : base (id)
		{ }
		public override void IntialValues()
		{
            // A panel shown again after Destroy starts with the flag cleared.
            _bDestroy = false;
			_btnBack = FindWidget_Quick<LJUIButton>("LJUIButtonClose");
			_btnRanking = FindWidget_Quick<LJUIButton>("LJUIButtonRank");
			_btnRecord = FindWidget_Quick<LJUIButton>("LJUIButtonRecord");
			_btnInfo = FindWidget_Quick<LJUIButton>("LJUIButtonRule");
			_btnShop = FindWidget_Quick<LJUIButton>("LJUIButtonReward");
			_btnAdjust = FindWidget_Quick<LJUIButton>("LJUIButtonAdjust");
			_btnSwitch = FindWidget_Quick<LJUIButton>("LJUIButtonChange");
			_btnChallenge = FindWidget_Quick<LJUIButton>("LJUIBttonRefresh");
			_Challenge = FindWidget_Quick<LJUILabel>("LJUILabelRefresh");
			_btnGet = FindWidget_Quick<LJUIButton>("LJUIBttonDraw");
			_AccumulateTime = FindWidget_Quick<LJUILabel>("LJUILabelArenahour");
			_RemainderTimes = FindWidget_Quick<LJUILabel>("LJUILabelArenaNumberInfo");
			_AccumulateCoin = FindWidget_Quick<LJUILabel>("LJUILabelMoneyQuantity");
			_Ranking = FindWidget_Quick<LJUILabel>("LJUILabelRankingNum");

            _CostValue = FindWidget_Quick<LJUILabel>("LJUILabelMoney");
            _CostType = FindWidget_Quick<LJUIImage>("LJUIImageDiamondCoin");
            _CoolDown = FindWidget_Quick<LJUILabel>("LJUILabelArenaCd");
            _btnSwiTeam1 = FindWidget_Quick<LJUIButton>("LJUIButtonBoult1");
			_btnSwiTeam2 = FindWidget_Quick<LJUIButton>("LJUIButtonBoult2");
			_btnSwiTeam3 = FindWidget_Quick<LJUIButton>("LJUIButtonBoult3");
            // Throws if the "LJUIMap" child is absent, since .gameObject is read straight off the
            // lookup.
            _EffectPanel = FindChild_Quick("LJUIMap", cachedTransform).gameObject;
            _btnSuccessEff = FindWidget_Quick<LJUIButton>("LJUIButtonWin");
            _btnFailEff = FindWidget_Quick<LJUIButton>("LJUIButtonLose");
            tx_switchTeam = FindChild_Quick(SWITCHTEAMANIMATION, cachedTransform);
            // Looked up with FindWidget rather than FindWidget_Quick, and null-checked at every
            // use.
            _imgRecordNotice = FindWidget<LJUIImage>("LJUIImageNotice");
            // The fifteen slots must exist before any data arrives, because InitDefnedHero indexes
            // DefendTeam directly.
            FillDefendHeroUI();

			// Runs with _TeamOPS at btn_null, so the three swap buttons start hidden.
			UpdateTeamOprator();
			
			// A container missing from the layout is skipped, which leaves fewer than three
			// entries and turns off the swap animation.
			Transform tw1 = FindChild_Quick("1LJUIEnterHeroIcon", cachedTransform);
			if (tw1 != null) { _Position.Add(tw1); _ObjPositon.Add(tw1.gameObject); }
			tw1 = FindChild_Quick("2LJUIEnterHeroIcon", cachedTransform);
			if (tw1 != null) { _Position.Add(tw1); _ObjPositon.Add(tw1.gameObject); }
			tw1 = FindChild_Quick("3LJUIEnterHeroIcon", cachedTransform);
			if (tw1 != null) { _Position.Add(tw1); _ObjPositon.Add(tw1.gameObject); }
            //添加消息
            _btnSuccessEff.AddMsgHandler(OnCloseEffect);
            _btnFailEff.AddMsgHandler(OnCloseEffect);
            _btnChallenge.AddMsgHandler(OnBtnChallengeClick);
			_btnGet.AddMsgHandler(OnBtnGetAwardClick);
			_btnBack.AddMsgHandler(OnBtnBackClick);
			_btnRanking.AddMsgHandler(OnBtnRankingClick);
			_btnRecord.AddMsgHandler(OnBtnRecordClick);
			_btnSwitch.AddMsgHandler(OnBtnSwitchClick);
			_btnAdjust.AddMsgHandler(OnBtnAdjustClick);
			_btnShop.AddMsgHandler(OnBtnShopClick);
			_btnInfo.AddMsgHandler(OnBtnPeakedInfo);
			// The three swap buttons share one handler; OnBtnSwitchedTeamClick parses this text
			// back into the number of the button clicked.
			_btnSwiTeam1.userData = "1";
			_btnSwiTeam2.userData = "2";
			_btnSwiTeam3.userData = "3";
			_btnSwiTeam1.AddMsgHandler(OnBtnSwitchedTeamClick);
			_btnSwiTeam2.AddMsgHandler(OnBtnSwitchedTeamClick);
			_btnSwiTeam3.AddMsgHandler(OnBtnSwitchedTeamClick);
			// Subscribes to arena data changes so that server-side updates trigger a fresh base
			// query via OnDataChange.
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPeakedness, OnDataChange));
		}

	    public override bool Show(LJMsgUIShow.MsgArg arg)
		{
			// Nothing below runs if the base panel refuses to show.
			if (!base.Show(arg))
			{
				return false;
			}
			_recordNoticeRaised = false;
			if (arg == null)
			{
				SetModel(true, true);
			}
            // Every answer lands in OnDataQuery, in whatever order it comes; the screen is only
            // drawn once both arena and player data are cached.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgArenaReward, OnDataQuery, new LJData.QPAll()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase(), 
					new LJDtPlayer.QPHero()));

			// Only this first base query sets Refresh; the re-query in OnDataChange leaves it at
			// its default.
			LJDtPeakedNessArena.QPPeakedNessArenaBase qp = new LJDtPeakedNessArena.QPPeakedNessArenaBase();
			qp.Refresh = true;
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery, qp));

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgArenaReward, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery, new LJDtPeakedNessArena.QPPeakedNessArenaRecord()));
            return true;
		}

        /// <summary>
        /// Redraws each team from the cached arena lists: DefendTeam0-2 map to ClearDefendTeamData
        /// 1-3 and to FillDefendheroData 0-2. A team whose list is empty is not touched, so its
        /// slots keep whatever was drawn before.
        /// </summary>
        private void InitDefnedHero()
		{
			if (_Peakedness != null)
			{
				if (_Peakedness.DefendTeam0.Count > 0)
				{
					ClearDefendTeamData(1);
					for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
					{
						FillDefendheroData(0, i, _Peakedness.DefendTeam0[i]);
					}
				}
				if (_Peakedness.DefendTeam1.Count > 0)
				{
					ClearDefendTeamData(2);
					for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
					{
						FillDefendheroData(1, i, _Peakedness.DefendTeam1[i]);
					}
				}
				if (_Peakedness.DefendTeam2.Count > 0)
				{
					ClearDefendTeamData(3);
					for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
					{
						FillDefendheroData(2, i, _Peakedness.DefendTeam2[i]);
					}
				}
			}
		}
		/// <summary>
		/// Slot index is TeamIdx * 5 + iPos; for example team index 1 at position 2 lands on slot
		/// 7. Indexes past the fifteenth slot are ignored, and nothing happens until the player
		/// data is cached.
		/// </summary>
		private void FillDefendheroData(int TeamIdx, int iPos, int heroID)
		{
			if (_dtPlayerMe != null)
			{
				// 填充数据
				int startIndex = TeamIdx * 5;
				if (startIndex + iPos >= DefendTeam.Count)
				{
					return;
				}
				DefendHeroWrapper item = DefendTeam[startIndex + iPos];
				if (item != null)
				{
					// The slot is hidden first, so a hero id not found among the player's heroes
					// leaves the slot empty.
					item.Clear();
				}
				for (int iSlot = 0; iSlot < _dtPlayerMe.Heros.Count; iSlot++)
				{
					LJDtHero hero = _dtPlayerMe.Heros[iSlot];
					if (hero.Id == heroID)
					{
						// The byte casts keep only the low eight bits of quality and star before
						// they reach InitHero.
						int quality = (byte)hero.Quality;
						int star = (byte)hero.Star;
						DefendHeroWrapper heroIcon = DefendTeam[startIndex + iPos];
						if (heroIcon != null)
						{
							heroIcon.InitHero(hero.Tab.IconResId, quality, hero.Level, star);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Hides the five slots of team 1, 2 or 3; any other number hides nothing.
		/// </summary>
		private void ClearDefendTeamData(int iTeam)
		{
			if (iTeam == 1)
			{
				for (int i = 0; i < 5; i++)
				{
					DefendHeroWrapper item = DefendTeam[i];
					item.Clear();
				}
			}

			if (iTeam == 2)
			{
				for (int i = 5; i < 10; i++)
				{
					DefendHeroWrapper item = DefendTeam[i];
					item.Clear();
				}
			}

			if (iTeam == 3)
			{
				for (int i = 10; i < 15; i++)
				{
					DefendHeroWrapper item = DefendTeam[i];
					item.Clear();
				}
			}
		}
		/// <summary>
		/// Builds slots 1 to 15 from children whose names end in the slot number. Star images carry
		/// the star number in front, for example "2LJUIImageEnemyStar7" for star 2 of slot 7. Each
		/// slot starts hidden.
		/// </summary>
		private void FillDefendHeroUI()
		{
			for (int i = 1; i <= 15; i++)
			{
				DefendHeroWrapper item = new DefendHeroWrapper();
				item.Go = FindChild_Quick("LJUIButtonHeroIcon" + i, cachedTransform).gameObject;
				item.LabelLevel = FindWidget_Quick<LJUILabel>("LJUILabelHeroLevel" + i, item.Go.transform);
				item.IconPhoto = FindWidget_Quick<LJUIImage>("LJUIImageHeroIcon" + i, item.Go.transform);
				item.IconQuality = FindWidget_Quick<LJUIImage>("LJUIImageHeroSide" + i, item.Go.transform);
				for (int j = 1; j <= 5; j++)
				{
					string starName = j + "LJUIImageEnemyStar" + i;
					item.IconStar[j - 1] = FindWidget_Quick<LJUIImage>(starName, item.Go.transform);
				}
				DefendTeam.Add(item);
				UIUtils.SetActive(item.Go, false);
			}
		}
		/// <summary>
		/// Finds the reward bracket key for the current rank, which assumes the keys come in
		/// ascending order. It returns an exact match, or else the key before the first key larger
		/// than the rank. With keys 1, 10 and 50, rank 30 stops at 50 and returns 10. Rank 100
		/// matches nothing and falls back to MaxRewardKey, which is 50.
		/// </summary>
		int GetAccumulativeCoinByRank()
		{
			if (_Peakedness != null)
			{
				int ranking = _Peakedness.mRanking;
				List<int> keys = _cfgArenaReward.GetTabKeys();
				for (int i = 0; i < keys.Count; i++)
				{
					int rankID = keys[i];
					if (ranking == rankID)
					{
						return rankID;
					}
					else if (ranking < rankID)
					{
						return keys[i - 1];
					}
				}
			}
			// 如果没跟表头匹配，返回最大值
			return MaxRewardKey;
		}
		private void InitBaseTeamAttr()
		{
			// The setting is read as "type|value"; the first field goes to the type and the second
			// to the price.
			LJDtGameMasterTab GameMater = LJUIUtils.Instance.GetGameMasterTab();
			
			string[] ArenaResetMoney = GameMater.ArenaResetMoney.Split('|');
			//ResetCD的金额
			_ResetCostType = Convert.ToInt32(ArenaResetMoney[0]);
			_ResetCostValue = Convert.ToInt32(ArenaResetMoney[1]);
			
            // Depends on _refreshWrappers, which OnDataQuery builds before it calls this method.
            GetRefreshMoney(_Peakedness.mTicketTimes, out _BuyCostType, out _BuyCostValue);
			//最多每天的挑战次数
			int MaxTimes = GameMater.ArenaTimes;
			_Ranking.SetText(_Peakedness.mRanking.ToString());
			_RemainderTimes.SetText(string.Format("{0}/{1}", _Peakedness.mRemainNum, MaxTimes));
			_AccumulateCoin.SetText(_Peakedness.mSublimeCoinNum.ToString());
			//0为未上榜
			if (_Peakedness.mRanking == 0)
			{
				_AccumulateTime.SetText("0");
			}
			else
			{
				//累计时间
				int Key = GetAccumulativeCoinByRank();
				LJDtArenaRewardTab TabValue = _cfgArenaReward.GetTab(Key) as LJDtArenaRewardTab;
				if (TabValue != null)
				{
					// Shows the bracket's coin amount next to a localized time string.
					string accualteTime = string.Format("{0} / {1}", TabValue.SublimeCoins,
						LJUIUtils.Instance.GetString("CountdownTime"));
					_AccumulateTime.SetText(accualteTime);
				}
			}
			// Teams and the button are redrawn last, after the prices they display have been set.
			InitDefnedHero();
			UpdateButtonState();
		}
		/// <summary>
		/// Shows the three swap buttons and the cancel label in select mode; otherwise it hides
		/// them and shows the switch label.
		/// </summary>
		private void UpdateTeamOprator()
		{
			if(_bDestroy)
			{
				return;
			}
			if (_TeamOPS == SwitchTeamState.btn_null)
			{
				_btnSwiTeam1.Visible = false;
				_btnSwiTeam2.Visible = false;
				_btnSwiTeam3.Visible = false;
				_btnSwitch.SetText("PeakedOKSwitch", string.Empty, string.Empty);
			}
			if (_TeamOPS == SwitchTeamState.btn_select)
			{
				_btnSwiTeam1.Visible = true;
				_btnSwiTeam2.Visible = true;
				_btnSwiTeam3.Visible = true;
				_btnSwitch.SetText("PeakedCancleSwitch", string.Empty, string.Empty);
			}
		}
		
		/// <summary>
		/// Shared callback for every query this panel sends. It caches each answer by its type,
		/// keeps MaxRewardKey up to date, builds the price tiers once, and redraws once arena and
		/// player data are both present. Because it runs per answer, the full redraw can happen
		/// several times during one Show.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if(_bDestroy)
			{
				return;
			}
			//竞技场
			if (data is LJDtPeakedNessArena)
			{
				_Peakedness = data as LJDtPeakedNessArena;
			}
			//竞技场奖励表
			if (data is LJDtArenaRewardCfg)
			{
				_cfgArenaReward = data as LJDtArenaRewardCfg;
				List<int> keys = _cfgArenaReward.GetTabKeys();
				for (int i = 0; i < keys.Count; i++)
				{
					if (keys[i] > MaxRewardKey)
					{
						MaxRewardKey = keys[i];
					}
				}
			}
			//我的数据
			if (data is LJDtPlayerMe)
			{
				_dtPlayerMe = data as LJDtPlayerMe;
			}
			if (_refreshWrappers == null)
			{
				//刷新花费
				_refreshWrappers = new List<RefreshWrapper>();
				LJDtGameMasterTab GameMater = LJUIUtils.Instance.GetGameMasterTab();
				// Entries are separated by commas and fields by bars, as "count|type|value";
				// "1|2|50,3|2|100" gives two tiers starting at purchase 1 and purchase 3.
				string[] money = GameMater.ArenaRefreshMoney.Split(',');
				for (int i = 0; i < money.Length; i++)
				{
					string[] cost = money[i].Split('|');
					RefreshWrapper item = new RefreshWrapper();
					item.RfreshCount = Convert.ToInt32(cost[0]);
					item.CostType = Convert.ToInt32(cost[1]);
					item.CostValue = Convert.ToInt32(cost[2]);
					_refreshWrappers.Add(item);
				}
			}

			if (_Peakedness != null && _dtPlayerMe != null)
			{
				if(_Peakedness.mWarMap != null && _Peakedness.mWarMap.Count > 0)
				{
					// The comparer orders records by age relative to server time, youngest first,
					// so index 0 is the latest record.
					_Peakedness.mWarMap.Sort(CompareHistoryListValue);
					string warHash = _Peakedness.mWarMap[0].RecodeId;
					// The notice is raised only for a new latest record where the player was not
					// the challenger. The stored id moves forward only in that case. A notice
					// raised during this show is kept by the later answers.
					if (warHash != LJPlayerSetting.Instance.ArenaRecordId
						&& _dtPlayerMe.CharId != _Peakedness.mWarMap[0].ChallengerId)
					{
						LJPlayerSetting.Instance.PeakedRecordNotice = true;
						LJPlayerSetting.Instance.ArenaRecordId = warHash;						
						_recordNoticeRaised = true;
					}else if (!_recordNoticeRaised)
					{
						LJPlayerSetting.Instance.PeakedRecordNotice = false;
					}
					if(_imgRecordNotice != null)
					{
						_imgRecordNotice.SetVisible(LJPlayerSetting.Instance.PeakedRecordNotice);
					}
				}
				UpdateTeamOprator();
				// Team swap buttons are refreshed before the stats, teams and action button are
				// redrawn.
				InitBaseTeamAttr();
				// Only a return from an arena challenge fight shows the win/lose overlay.
				if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight)
				{
                    CheckPeakedFightResult();
				}
			}
		}

		/// <summary>
		/// Each record's age is measured as server time minus its war time, and the smaller age is
		/// ordered first.
		/// </summary>
		private int CompareHistoryListValue(LJWarRecodeInfo info1, LJWarRecodeInfo info2)
		{
			TimeSpan span1 = LJTime.ServerTime - info1.WarTime;
			TimeSpan span2 = LJTime.ServerTime - info2.WarTime;			
			if (span1 < span2)
			{
				return -1;
			}
			else if (span1 > span2)
			{
				return 1;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Each update event in the change list sends its own base query, so several events in one
		/// change lead to several redraws.
		/// </summary>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{			
			if (data is LJDtPeakedNessArena)
			{
				for (int i = 0; i < changeParams.Count; i++)
				{
					LJDtOperationParam param = changeParams[i];
					if (param is LJDtPeakedNessArena.OPPeakedNessUpdateEvent)
					{
						LJGame.Instance.SendMessage(this, MsgTarget.Data,
							new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery, 
								new LJDtPeakedNessArena.QPPeakedNessArenaBase()));
					}
				}
			}
		}

		/// <summary>
		/// Runs every frame but only counts down in the ResetCD state. Once server time reaches the
		/// cooldown end, UpdateButtonState picks the next state, which stops the countdown. Before
		/// that it shows minutes and seconds plus a localized text; 95 seconds left shows "01 :
		/// 35".
		/// </summary>
		public override void OnUpdate()
		{
			if (_dtPlayerMe == null || _buttonState != ButtonState.ResetCD)
			{
				return;
			}
			int level = (int)_dtPlayerMe.VipLevel;
			LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(level) as LJDtVipTab;
			if (vipTab != null)
			{
				DateTime lastTime = _Peakedness.mCoolDownTime;
				if (LJTime.ServerTime >= lastTime)
				{
					UpdateButtonState();
				}
				else
				{
					TimeSpan span = lastTime - LJTime.ServerTime;
					string SpeedString = LJUIUtils.Instance.GetString("AfterKeepFight");
					string cd = string.Format("{0:D2} : {1:D2}\n{2}", span.Minutes, span.Seconds, SpeedString);
					_CoolDown.SetText(cd);
				}
			}
		}

        /// <summary>
        /// 销毁，清理资源放这里
        /// </summary>
        public override void Destroy()
        {
            // The flag is set before any field is cleared, so callbacks arriving during or after
            // teardown return early.
            _bDestroy = true;
            _btnAdjust =null;           
			_btnSwitch =null;            
			_btnBack =null;           
			_btnRanking =null;          
			_btnInfo =null;           
			_btnRecord =null;           
			_btnShop	 =null;
			_btnChallenge =null;
			_btnGet = null;
			_AccumulateTime = null;
			_RemainderTimes = null;
			_AccumulateCoin = null;
			_Ranking =null;

			_CostValue = null;
			_CostType = null;
			_CoolDown = null;
			_Challenge = null;

			_btnSwiTeam1 = null;
			_btnSwiTeam2 = null;
			_btnSwiTeam3 = null;
            if (_imgRecordNotice != null)
            {
                _imgRecordNotice.Destroy();
                _imgRecordNotice = null;
            }
            if (_refreshWrappers != null)
            {
                _refreshWrappers.Clear();
                _refreshWrappers = null;
            }
			
			// Releases each slot's images and drops the wrapper, then lets the base panel finish.
			for (int i = 0; i < DefendTeam.Count; i++)
			{
				DefendTeam[i].Release();
				DefendTeam[i] = null;
			}
			base.Destroy();
		}

		//更新按钮状态
		void UpdateButtonState()
		{
			// Starts from Hide and keeps it if no VIP row exists for the player's level. Otherwise
			// no challenges left gives BuyTicket, a cooldown still running gives ResetCD, and
			// anything else gives Challenge. Both arena and player data must already be cached.
			_buttonState = ButtonState.Hide;
			int level = (int)_dtPlayerMe.VipLevel;
			LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(level) as LJDtVipTab;
			if (vipTab != null)
			{
				if (_Peakedness.mRemainNum == 0)
				{
					_buttonState = ButtonState.BuyTicket;
				}
				else
				{
					DateTime lastTime = _Peakedness.mCoolDownTime;
					if (LJTime.ServerTime < lastTime)
					{
						_buttonState = ButtonState.ResetCD;
					}
					else
					{
						_buttonState = ButtonState.Challenge;
					}
				}
			}
			if (_buttonState == ButtonState.Hide)
			{
				_btnChallenge.SetText(string.Empty, string.Empty, string.Empty);
				_btnChallenge.Visible = false;
			}
			else if(_buttonState == ButtonState.Challenge)
			{
				string chanllgeString = LJUIUtils.Instance.GetString("ArenaChallenge");
				_btnChallenge.SetText(chanllgeString, string.Empty, string.Empty);
				_CoolDown.SetText(string.Empty);
				_btnChallenge.Visible = true;
				// The price widgets are hidden only in the Challenge state; the other visible
				// states show them with their own price.
				_CostValue.SetVisible(false);
				_CostType.SetVisible(false);
			}
			else if (_buttonState == ButtonState.BuyTicket)
			{
				_CostValue.SetVisible(true);
				_CostType.SetVisible(true);
				string refreshString = LJUIUtils.Instance.GetString("AreanBuyTitck");
				_Challenge.SetText(refreshString);
				_CoolDown.SetText(string.Empty);
				_btnChallenge.Visible = true;
				_CostValue.SetText(_BuyCostValue.ToString());
			}
			else if (_buttonState == ButtonState.ResetCD)
			{
				_CostValue.SetVisible(true);
				_CostType.SetVisible(true);
				string resetCDString = LJUIUtils.Instance.GetString("ArenaReset");
				_Challenge.SetText(resetCDString);
				_btnChallenge.Visible = true;
				// The countdown label is left for OnUpdate to fill on the next frame.
				_CostValue.SetText(_ResetCostValue.ToString());
			}
		}

		private void OnBtnBackClick(object data)
		{
			SendMessage(BtnBackEvent);
		}

		private void OnBtnRankingClick(object data)
		{
			SendMessage(BtnRankingEvent);
		}
		/// <summary>
		/// Clears the notice both on screen and in the saved setting before forwarding the event,
		/// so it stays off until OnDataQuery sees a newer record.
		/// </summary>
		private void OnBtnRecordClick(object data)
		{
            if (_imgRecordNotice != null)
            {
                _imgRecordNotice.SetVisible(false);
            }
            LJPlayerSetting.Instance.PeakedRecordNotice = false;
            SendMessage(BtnRecordEvent);
		}
		private void OnBtnPeakedInfo(object data)
		{
			SendMessage(BtnPeakedInfo);
		}
		private void OnBtnShopClick(object data)
		{
			SendMessage(BtnShopEvent);
		}
		private void OnBtnAdjustClick(object obj)
		{
			SendMessage(BtnAdjustEvent);
		}
		/// <summary>
		/// Swap mode is only toggled when all three teams have at least one member; otherwise the
		/// click is ignored. Any earlier selection is dropped each time.
		/// </summary>
		private void OnBtnSwitchClick(object obj)
		{
			if (_Peakedness.GetTeamMemberNum(1) <= 0)
			{
				return;
			}
			if (_Peakedness.GetTeamMemberNum(2) <= 0)
			{
				return;
			}
			if (_Peakedness.GetTeamMemberNum(3) <= 0)
			{
				return;
			}
			_CurSelectTeam = -1;
			if (_TeamOPS == SwitchTeamState.btn_select)
			{
				_TeamOPS = SwitchTeamState.btn_null;
			} else
			{
				_TeamOPS = SwitchTeamState.btn_select;
			}
			UpdateTeamOprator();
		}

		/// <summary>
		/// The click does different things per state. In Challenge it needs at least one hero
		/// across the three teams, or it shows error 188. In ResetCD it offers the reset if
		/// diamonds cover the price and the VIP row allows resets. Otherwise below VIP 15 it offers
		/// a diamond top-up, and at 15 or above it shows error 5. A VIP row that forbids resets
		/// offers the VIP page instead.
		/// </summary>
		private void OnBtnChallengeClick(object obj)
		{
			if (_dtPlayerMe == null)
			{
				return;
			}
			if (_buttonState == ButtonState.Challenge)
			{
				int tm1 = _Peakedness.GetTeamMemberNum(1);
				int tm2 = _Peakedness.GetTeamMemberNum(2);
				int tm3 = _Peakedness.GetTeamMemberNum(3);
				int ToalHeroNum = tm1 + tm2 + tm3;
				if (ToalHeroNum <= 0)
				{
					LJUIUtils.Instance.ShowUIErrorInfo(188, string.Empty);
					return;
				}
                SendMessage(BtnChallengeEvent);
            } else if (_buttonState == ButtonState.ResetCD)
			{
				if (CheckCanResetCD())
				{
					if (_dtPlayerMe.Diamond >= _ResetCostValue)
					{

						ShowDialog(DialogType.ResetCd);
					}
					else if ((int)_dtPlayerMe.VipLevel < 15)
					{
						ShowDialog(DialogType.BuyDiamond);
					}else
					{
						//钻石不足报错
						LJUIUtils.Instance.ShowUIErrorInfo(5, string.Empty);
					}
					
				}
				else
				{
					//vip等级不足
					ShowDialog(DialogType.BuyVip);
				}
			}
			// Buying a ticket needs diamonds covering the current buy price; without them the VIP
			// dialog is shown.
			if (_buttonState == ButtonState.BuyTicket)
			{
				if (_dtPlayerMe.Diamond >= _BuyCostValue)
				{
					ShowDialog(DialogType.BuyTicket);
				}
				else
				{
					//钻石不足
					ShowDialog(DialogType.BuyVip);
				}
			}
		}
		
		
		/// <summary>
		/// Reset is allowed by default when no VIP row exists for the level; otherwise the row's
		/// ArenaReset count must be above zero.
		/// </summary>
		bool CheckCanResetCD()
		{
			bool canReset = true;
			int level = (int)_dtPlayerMe.VipLevel;
			LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(level) as LJDtVipTab;
			if (vipTab != null)
			{
				canReset = vipTab.ArenaReset > 0;
			}
			return canReset;
		}

		/// <summary>
		/// The claim event is only forwarded while there are accumulated coins.
		/// </summary>
		private void OnBtnGetAwardClick(object obj)
		{
			if (_Peakedness.mSublimeCoinNum > 0)
			{
				SendMessage(BtnGetAwardEvent);
				//发个消息，去领取奖励
			}
		}

        private void OnCloseEffect(object obj)
        {
            if (_EffectPanel != null)
            {
                UIUtils.SetActive(_EffectPanel, false);
            }
        }

		/// <summary>
		/// Acts only in select mode. Button 1 swaps teams 1 and 3, button 2 swaps 1 and 2, and
		/// button 3 swaps 2 and 3. The data swap happens before the animation, so its completion
		/// callback redraws from the swapped lists.
		/// </summary>
		private void OnBtnSwitchedTeamClick(object obj)
		{
			LJUIButton btn = obj as LJUIButton;
			int clickId = Convert.ToInt32(btn.userData);
            if (_TeamOPS == SwitchTeamState.btn_select)
            {
                if (clickId == 1)
                {
                    SwitchTeamOperotor(1, 3);
                    PlaySwitchTeamAnimation(1, 3);
                }
                if (clickId == 2)
                {
                    SwitchTeamOperotor(1, 2);
                    PlaySwitchTeamAnimation(1, 2);

                }
                if (clickId == 3)
                {
                    SwitchTeamOperotor(2, 3);
                    PlaySwitchTeamAnimation(2, 3);
                }
            }
        }
		//转队操作
		private void SwitchTeamOperotor(int nSrc, int nDst)
		{
			if (_Peakedness == null)
			{
				return;
			}
			List<int> TempTeam = new List<int>();
			if (nSrc == nDst)
			{
				return;
			}
			if (nSrc == 1)
			{
				TempTeam.Clear();
				for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
				{
					TempTeam.Add(_Peakedness.DefendTeam0[i]);
				}

				if (nDst == 2)
				{
					_Peakedness.DefendTeam0.Clear();
					for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
					{
						_Peakedness.DefendTeam0.Add(_Peakedness.DefendTeam1[i]);
					}
					_Peakedness.DefendTeam1.Clear();
					for (int i = 0; i < TempTeam.Count; i++)
					{
						_Peakedness.DefendTeam1.Add(TempTeam[i]);
					}
				}
				if (nDst == 3)
				{
					_Peakedness.DefendTeam0.Clear();
					for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
					{
						_Peakedness.DefendTeam0.Add(_Peakedness.DefendTeam2[i]);
					}
					_Peakedness.DefendTeam2.Clear();
					for (int i = 0; i < TempTeam.Count; i++)
					{
						_Peakedness.DefendTeam2.Add(TempTeam[i]);
					}
				}
			}
			if (nSrc == 2)
			{
				TempTeam.Clear();
				for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
				{
					TempTeam.Add(_Peakedness.DefendTeam1[i]);
				}

				if (nDst == 1)
				{
					_Peakedness.DefendTeam1.Clear();
					for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
					{
						_Peakedness.DefendTeam1.Add(_Peakedness.DefendTeam0[i]);
					}
					_Peakedness.DefendTeam0.Clear();
					for (int i = 0; i < TempTeam.Count; i++)
					{
						_Peakedness.DefendTeam0.Add(TempTeam[i]);
					}
				}
				if (nDst == 3)
				{
					_Peakedness.DefendTeam1.Clear();
					for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
					{
						_Peakedness.DefendTeam1.Add(_Peakedness.DefendTeam2[i]);
					}
					_Peakedness.DefendTeam2.Clear();
					for (int i = 0; i < TempTeam.Count; i++)
					{
						_Peakedness.DefendTeam2.Add(TempTeam[i]);
					}
				}
			}
			if (nSrc == 3)
			{
				TempTeam.Clear();
				for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
				{
					TempTeam.Add(_Peakedness.DefendTeam2[i]);
				}

				if (nDst == 1)
				{
					_Peakedness.DefendTeam2.Clear();
					for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
					{
						_Peakedness.DefendTeam2.Add(_Peakedness.DefendTeam0[i]);
					}
					_Peakedness.DefendTeam0.Clear();
					for (int i = 0; i < TempTeam.Count; i++)
					{
						_Peakedness.DefendTeam0.Add(TempTeam[i]);
					}
				}
				if (nDst == 2)
				{
					_Peakedness.DefendTeam2.Clear();
					for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
					{
						_Peakedness.DefendTeam2.Add(_Peakedness.DefendTeam1[i]);
					}
					_Peakedness.DefendTeam1.Clear();
					for (int i = 0; i < TempTeam.Count; i++)
					{
						_Peakedness.DefendTeam1.Add(TempTeam[i]);
					}
				}
			}
		}

		/// <summary>
		/// The next purchase number is the count already bought plus one. It takes the tier whose
		/// start is at most that number while the next tier's start is above it, and the last tier
		/// covers everything later. With tiers starting at 1 (price 50) and 3 (price 100), one
		/// ticket bought gives purchase 2 and price 50, and two bought gives purchase 3 and price
		/// 100. An empty table gives type and price 0.
		/// </summary>
		private void GetRefreshMoney(int curBuyCount, out int costType, out int costValue)
		{
			costType = 0;
			costValue = 0;
			curBuyCount++;
			for (int i = 0; i < _refreshWrappers.Count; i++)
			{
				if (i == _refreshWrappers.Count - 1)
				{
					costType = _refreshWrappers[i].CostType;
					costValue = _refreshWrappers[i].CostValue;
				}
				else if(curBuyCount >= _refreshWrappers[i].RfreshCount 
					&& curBuyCount < _refreshWrappers[i + 1].RfreshCount)
				{
					costType = _refreshWrappers[i].CostType;
					costValue = _refreshWrappers[i].CostValue;
					break;
				}
			}
		}
		/// <summary>
		/// Builds the localized message for the chosen dialog type and always opens an OK/close
		/// dialog that reports back to DislogCallback.
		/// </summary>
		private void ShowDialog(DialogType dialogType)
		{
			_dialogType = dialogType;
			string content = string.Empty;
			if (_dialogType == DialogType.ResetCd)
			{
				content = LJUIUtils.Instance.GetString("ResetPeakSpeed", _ResetCostValue.ToString());
			}
			else if (_dialogType == DialogType.BuyTicket)
			{
				// The buy price is recomputed here from the current ticket count, so the dialog
				// quotes the same price that DislogCallback's purchase will be based on.
				GetRefreshMoney(_Peakedness.mTicketTimes ,out _BuyCostType, out _BuyCostValue);

				string curBuyCount = _Peakedness.mTicketTimes.ToString();
				LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab((int)_dtPlayerMe.VipLevel) as LJDtVipTab;
				string maxBuyCount = (vipTab == null) ? string.Empty : vipTab.ArenaBuyTicketLimit.ToString();
				content = LJUIUtils.Instance.GetString("TicketSpend", _BuyCostValue.ToString(), curBuyCount, maxBuyCount);
			}
			else if (_dialogType == DialogType.BuyVip)
			{
				int nVipLvel = (int)_dtPlayerMe.VipLevel;
				// Players below VIP 3 get a different message from those at 3 or above.
				if (nVipLvel < 3)
				{
					content = LJUIUtils.Instance.GetString("OpenArenaBuy");
				}else
				{
					content = LJUIUtils.Instance.GetString("ArenaBuyMore");
				}
				
			}
			else if (_dialogType == DialogType.BuyDiamond)
			{
				content = LJUIUtils.Instance.GetString("DiamondLack");
			} else
			{

			}
			string yes = LJUIUtils.Instance.GetString("Yes");
			string no = LJUIUtils.Instance.GetString("No");
			LJUIUtils.Instance.ShowUIDialog(content, yes, no, DialogStyle.OK_CLOSE, DislogCallback, false);
		}

		/// <summary>
		/// Reads the outcome from the shared dialog data, and anything other than Ok does nothing.
		/// A confirmed reset or ticket purchase is sent as an operation on arena data, and both VIP
		/// and diamond dialogs open the VIP panel.
		/// </summary>
		private void DislogCallback(object obj)
		{
			if (LJUIDataDialog.Instance.operate != OperateType.Ok)
			{
				return;
			}
			if (_dialogType == DialogType.ResetCd)
			{
				LJDtPeakedNessArena.OPPeakedResetCD param = new LJDtPeakedNessArena.OPPeakedResetCD();
				LJGame.Instance.SendMessage(this, MsgTarget.Data,
						new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness, param));

			} else if (_dialogType == DialogType.BuyTicket)
			{
				LJDtPeakedNessArena.OPPeakedBuyTick param = new LJDtPeakedNessArena.OPPeakedBuyTick();
				LJGame.Instance.SendMessage(this, MsgTarget.Data,
						new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness, param));
			}
			else if (_dialogType == DialogType.BuyVip || _dialogType == DialogType.BuyDiamond)
			{
				LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIVip, true, false, false);
			}				
		}

        /// <summary>
        ///  检测竞技场是否产生栈 如果产生栈 展现图标
        /// </summary>
        private void CheckPeakedFightResult()
        {
            if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight ||
                LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
            {
                return;
            }

            //战斗栈小于2 不处理
            if (LJUIHelperFight.Instance.FightStageNum < 2)
            {
                return;
            }
            //竞技场2胜显示WIn 反之显示Lose
            if (LJUIHelperFight.Instance.PeakedFightVictoryNum >= 2)
            {
                // Two or more victories show the win button; fewer show the lose button.
                UIUtils.SetActive(_EffectPanel, true);
                if (_btnSuccessEff != null)
                {
                    _btnSuccessEff.Visible = true;
                }
                if (_btnFailEff != null)
                {
                    _btnFailEff.Visible = false;
                }
            }
            else
            {
                UIUtils.SetActive(_EffectPanel, true);
                if (_btnFailEff != null)
                {
                    _btnFailEff.Visible = true;
                }
                if (_btnSuccessEff != null)
                {
                    _btnSuccessEff.Visible = false;
                }
            }

            #region 逻辑变量初始化
            // The counters are zeroed so the same result is not shown again on the next redraw.
            LJUIHelperFight.Instance.FightStageNum = 0;
            LJUIHelperFight.Instance.PeakedFightVictoryNum = 0;
            #endregion
        }

        //交换
        private void PlaySwitchTeamAnimation(int nSrc, int nDst)
		{
			if (nSrc < 0 && nSrc > 3)
			{
				return;
			}
			if (nDst < 0 && nDst > 3)
			{
				return;
			}
			
			// Clones are made only when all three containers were found; the real containers are
			// hidden so only the clones appear to move.
			if (_Position.Count == 3 && _ObjPositon.Count == 3)
			{
				_ObjPositon[nSrc - 1].gameObject.SetActive(false);
				_ObjPositon[nDst - 1].gameObject.SetActive(false);
				_copy1 = UIUtils.CopyObject(_ObjPositon[nSrc - 1]);
				_copy2 = UIUtils.CopyObject(_ObjPositon[nDst - 1]);
			}
			_selectSrc = nSrc;
			_selectDst = nDst;
			if (_copy1 != null)
			{
				// Each clone is parented under the swap layer, placed on its own team's position
				// and moved to the other one at 0.75 scale. Both moves call ShowUpSwichtTeamInfo
				// when done, so it runs twice, and the second pass finds the clones already
				// cleared.
				UIUtils.AddChild(tx_switchTeam.gameObject, _copy1);
				_copy1.transform.position = _Position[nSrc - 1].position;

				Vector3 originPos = _copy1.transform.position;
				Vector3 destinationPos = _Position[nDst - 1].position;				
				LJUIActionUtils.MoveIconActionEX(_copy1, new Vector3(0.75f, 0.75f, 0.75f),
						originPos, destinationPos, switchAnimationLen, ShowUpSwichtTeamInfo);
			}
			if (_copy2 != null)
			{
				UIUtils.AddChild(tx_switchTeam.gameObject, _copy2);
				_copy2.transform.position = _Position[nDst - 1].position;

				Vector3 originPos = _copy2.transform.position;
				Vector3 destinationPos = _Position[nSrc - 1].position;
				LJUIActionUtils.MoveIconActionEX(_copy2, new Vector3(0.75f, 0.75f, 0.75f),
						originPos, destinationPos, switchAnimationLen, ShowUpSwichtTeamInfo);
			}
		}

		//播放动画完成后显示信息
		private void ShowUpSwichtTeamInfo()
		{
			// Sends the team change as a query with no callback. It then restores the real
			// containers, removes the clones, redraws the teams from the swapped data and leaves
			// select mode.
			LJDtPeakedNessArena.OPeakedNessTeamChange param = new LJDtPeakedNessArena.OPeakedNessTeamChange();
			param.Refresh = true;
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
						new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, null, param));
			
			_ObjPositon[_selectSrc - 1].gameObject.SetActive(true);
			_ObjPositon[_selectDst - 1].gameObject.SetActive(true);

			// Unity's bool conversion on a GameObject is false once it is destroyed, so a clone is
			// not destroyed twice.
			if (_copy1)
			{
				GameObject.Destroy(_copy1);
			}
			if (_copy2)
			{
				GameObject.Destroy(_copy2);
			}
			_copy1 = null;
			_copy2 = null;
			InitDefnedHero();
			_TeamOPS = SwitchTeamState.btn_null;
			UpdateTeamOprator();
		}
        /// <summary>
        /// Widgets of one hero slot: Clear only hides it, while Release destroys its images and can
        /// only be called once, since star entries are not null-checked.
        /// </summary>
        class DefendHeroWrapper
        {
            public GameObject Go;
            public LJUILabel LabelLevel;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage[] IconStar = new LJUIImage[5];

            public void Clear()
            {
                UIUtils.SetActive(Go, false);
            }
            public void Release()
            {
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
                for (int i = 0; i < 5; i++)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
            }

            /// <summary>
            /// Shows the slot and fills level, icon and the quality sprite named by its number. The
            /// first Star of the five star images are shown and the rest hidden; Star 3 shows stars
            /// 1 to 3.
            /// </summary>
            public void InitHero(int Icon, int Quality, int Level, int Star)
            {
                UIUtils.SetActive(Go, true);
                if (LabelLevel != null)
                {
                    LabelLevel.SetText(Level.ToString());
                }
                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(Icon);
                }
                if (IconQuality != null)
                {
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + Quality);
                }
                for (int i = 0; i < 5; i++)
                {
                    LJUIImage img = IconStar[i];
                    if (img != null)
                    {
                        if (i < Star)
                        {
                            img.SetVisible(true);
                        }
                        else
                        {
                            img.SetVisible(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One price tier: RfreshCount is the purchase number from which CostType and CostValue
        /// apply.
        /// </summary>
        class RefreshWrapper
        {
            public int RfreshCount;
            public int CostType;
            public int CostValue;
        }

        enum ButtonState
        {
            //隐藏
            Hide,
            //挑战
            Challenge,
            //重置cd
            ResetCD,
            //购买挑战券
            BuyTicket,
        }
        enum DialogType
        {
            //不显示窗口
            None,
            //重置cd窗口
            ResetCd,
            //购买挑战券窗口
            BuyTicket,
            //去购买vip
            BuyVip,
            //去充值钻石
            BuyDiamond
        }
		/// <summary>
		/// _TeamOPS moves between btn_null and btn_select in the shown code.
		/// </summary>
		enum SwitchTeamState
		{
			//未选择
			btn_null,
			//队伍转换中接下按钮准备转换
			btn_select,
			//转换完成
			btn_switched
		}
    }
}
