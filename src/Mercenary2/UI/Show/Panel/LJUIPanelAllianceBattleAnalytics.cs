/*
 * Shows a multi-tab analysis of one alliance battle record: totals per side, a list of battle
 * events, per-member attack records for either alliance, and a donation ranking. IntialValues
 * looks up the widgets and wraps them in small holder classes, and SetData asks the data layer for
 * the player's alliance and profile. When both answers have arrived, OndataQuery calls FillData,
 * which reads the current record from the shared battle singleton and draws the first tab. Tab
 * clicks clear and rebuild the shared scroll list for the chosen view. A replay button sends a
 * replay request, and the change handler registered in SetData jumps into the replay fight when
 * the response arrives.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// Most tabs reuse one scroll list, so each fill method resets it, clears it and clears its own
	/// wrapper list before creating items. Wrapper lists are index-aligned with the items created
	/// in that pass.
	/// </summary>
	public class LJUIPanelAllianceBattleAnalytics : LJUIPanel
	{
		#region Const
		/// <summary>
		/// Item name prefixes for the scroll lists. Each created item is later looked up by the
		/// prefix followed by its zero-based index, for example the prefix plus "3" for the fourth
		/// item.
		/// </summary>
		private const string battleEventItem = "LJUIImageNmEvent";
		private const string battleRecordItem = "LJHeroListRecordItem";
		private const string battleAnalyticItem = "LJUIImageNmStatistics";
		private const string battleDotateItem = "LJUIButtonRecordList";
		private const string OnTabClickEvent = "OnTabClickEvent";
		#endregion
		
		#region Var
		
		/// <summary>
		/// Set only when SetData receives an LJUIDataAllianceBattle. FillPlayerPanel uses its enemy
		/// fields when the current record has no Id.
		/// </summary>
		private LJUIDataAllianceBattle _alliancebattle;
				
		/// <summary>
		/// Filled by OndataQuery. FillData runs only once both this and _playerMe are set.
		/// </summary>
		private LJDtAlliance _alliance;
				
		/// <summary>
		/// Supplies the local player's CharId, which is used to find their record and their
		/// donation row, and their fallback profile for the top donation row.
		/// </summary>
		private LJDtPlayerMe _playerMe;
				
		private GameObject TopVsPanel;
		
		private GameObject TopplayerPanel;
		
		private GameObject ContentPanel;
		
		private GameObject DonatePanel;
		
		/// <summary>
		/// Index-aligned with the items in _scrollMember while the analytics tab is shown. It is
		/// cleared and rebuilt on every fill.
		/// </summary>
		private List<analyticWrapper> analyticMember = new List<analyticWrapper>();
		
		/// <summary>
		/// Rebuilt by FillBattleEvent. Each entry's replay button carries the record Id in
		/// userData.
		/// </summary>
		private List<BattleEventWrapper> battleEventMember = new List<BattleEventWrapper>();
		
		/// <summary>
		/// Shared by FillPlayerRecord and FillEnemyRecord, because both build the same item layout
		/// into _scrollMember.
		/// </summary>
		private List<BattleRecordWrapper> battleRecordMember = new List<BattleRecordWrapper>();
		
		/// <summary>
		/// Rows of the donation ranking list in _scrollDotateMember, rebuilt by FillDotateInfoRank.
		/// </summary>
		private List<BattleDotateWrapper> battleDotateMember = new List<BattleDotateWrapper>();
		
		private LJUITab tab;

		private TopPlayerWrapper topPlayerUI;

        private TopVsWrapper topVsUI;

        /// <summary>
        /// Fixed row above the donation list that shows the local player's own rank, count and
        /// honour.
        /// </summary>
        private BattleDotateWrapper topDonateUI;

        /// <summary>
        /// Scroll list shared by the analytics, event and both record tabs. Only the donation tab
        /// uses the second list.
        /// </summary>
        private LJUIScrollist _scrollMember;
		
		private LJUIScrollist _scrollDotateMember;
		
		/// <summary>
		/// Set by the toggle on the player record tab. When it is true, FillPlayerRecord builds a
		/// single item for the local player only.
		/// </summary>
		private bool OnlyLookAtMe = false;

        /// <summary>
        /// Record being analysed, copied from the singleton in FillData. Every fill method other
        /// than the first-tab path reads it without re-fetching, so FillData must run before any
        /// tab handler.
        /// </summary>
        private LJAllianceWorldRecord currentRecord;
		#endregion
		
		public LJUIPanelAllianceBattleAnalytics(int id) : base(id)
        {
        }
        
        /// <summary>
        /// Finds the fixed widgets once. The three panel GameObjects must be assigned before the
        /// Init calls below, because those calls search under the panels' transforms.
        /// </summary>
        public override void IntialValues()
        {
            tab = FindWidget<LJUITab>("LJUITabGroup");
            tab.InitTab(0);
            tab.AddMsgHandler(OnTabClick);		
           						
    		var btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
			btnClose.AddMsgHandler(OnCloseBtnClick);
			
			// Later fill calls switch ContentPanel and DonatePanel on and off as alternatives.
			// Only the donation tab shows DonatePanel.
			ContentPanel = FindChild("LJUIContentPanel", cachedTransform).gameObject;
			TopVsPanel = FindChild("LJUITitleEvent", cachedTransform).gameObject;
			TopplayerPanel = FindChild("LJUITitleRecord", cachedTransform).gameObject;
			_scrollMember = FindWidget<LJUIScrollist>("ScrollPanelCommon");
						
			_scrollDotateMember = FindWidget<LJUIScrollist>("ScrollPanelItem");						
						
			DonatePanel = FindChild("LJUIScrollPanelDotate", cachedTransform).gameObject;
						
			// While a battle is in progress, the toggle group is hidden once here. It is not
			// re-shown by any shown code.
			if( LJUIDataAllianceBattle.Instance.bFighting == true )
			{
				var topTogglePanel = FindChild("5LJUIToggleSelect", cachedTransform).gameObject;
				topTogglePanel.SetActive(false);	
			}
			InitialTopVsPanel();
			InitalTopPlayerPanel();
			InitalTopDonatePanel();
        }
        
		/// <summary>
		/// Caches the head-to-head header widgets. They are filled later by TopVsWrapper.FillData
		/// in FillTopVsPanel.
		/// </summary>
		private void InitialTopVsPanel()
        {
            topVsUI = new TopVsWrapper();
            topVsUI.allianceName = FindWidget<LJUILabel>("LJUILabelFriendName", TopVsPanel.transform);
            topVsUI.enemyallianceName = FindWidget<LJUILabel>("LJUILabelEnemyName", TopVsPanel.transform);
            // The "Lost" and "Win" widgets are only slot positions. TopVsWrapper.FillData sets
            // their texts and sprites from the win flag, so either one can read as win or loss.
            topVsUI.enemybattleResult = FindWidget<LJUILabel>("LJUILabelLost", TopVsPanel.transform);
            topVsUI.playerbattleResult = FindWidget<LJUILabel>("LJUILabelWin", TopVsPanel.transform);
            
            topVsUI.playerBar = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp1", TopVsPanel.transform);
            topVsUI.playerBarLabel = FindWidget<LJUILabel>("LJUILabelHPTime1", TopVsPanel.transform);
			
			
            topVsUI.enemyBar = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp2", TopVsPanel.transform);            
            topVsUI.enemyBarLabel = FindWidget<LJUILabel>("LJUILabelHPTime2", TopVsPanel.transform);
            
            topVsUI.playerBattleResultImg = FindWidget<LJUIImage>("LJUIImageWin", TopVsPanel.transform);
            topVsUI.enemyBattleResultImg = FindWidget<LJUIImage>("LJUIImageLost", TopVsPanel.transform);
            
            topVsUI.playerIcon = FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait1", TopVsPanel.transform);
            topVsUI.enemyIcon = FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait2", TopVsPanel.transform);
        }
        
		/// <summary>
		/// Caches the single-alliance header shown on the record tabs. Widget names repeat those of
		/// the VS header, but the search is scoped to TopplayerPanel, so different objects are
		/// found.
		/// </summary>
		private void InitalTopPlayerPanel()
        {
            topPlayerUI = new TopPlayerWrapper();
            
            topPlayerUI.allianceNameLabel = FindWidget<LJUILabel>("LJUILabelEnemyName", TopplayerPanel.transform);
            topPlayerUI.playerBar = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp2", TopplayerPanel.transform);
            topPlayerUI.playerBarLabel = FindWidget<LJUILabel>("LJUILabelHPTime2", TopplayerPanel.transform);
            topPlayerUI.playerIconImage = FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait2", TopplayerPanel.transform);

            // The "only me" toggle lives in this header. FillPlayerPanel shows it only on the
            // player record tab.
            topPlayerUI.lookMeBtn = FindWidget<LJUIToggleButton>("LJUIToggleGetStrength1", TopplayerPanel.transform);
            topPlayerUI.lookMeBtn.AddMsgHandler(OnlyLookMeBtnClick);		
        }
		
		/// <summary>
		/// Caches the local player's fixed row inside DonatePanel. Go and clickBtn are not assigned
		/// on this wrapper.
		/// </summary>
		private void InitalTopDonatePanel()
		{
			topDonateUI = new BattleDotateWrapper();		
						
			topDonateUI.LabelName = FindWidget<LJUILabel>("LJUILabelNameSelfName", DonatePanel.transform);
            topDonateUI.LabelDotateNum = FindWidget<LJUILabel>("LJUILabelNameValueList", DonatePanel.transform);
            topDonateUI.LabelHonour = FindWidget<LJUILabel>("LJUILabelNameKeyList", DonatePanel.transform);
            topDonateUI.ImgPhoto = FindWidget<LJUIImage>("LJUIImageHeroIconSelf", DonatePanel.transform);
            topDonateUI.LabelVip = FindWidget<LJUILabel>("LJUILabelLevelInfoSelf", DonatePanel.transform);
            topDonateUI.LabelLevel = FindWidget<LJUILabel>("LJUILabelLevelInfoRank2", DonatePanel.transform);
			                                
            // Two images are used for two-digit ranks, and the centre image is used for ranks
            // below ten. See BattleDotateWrapper.FillData.
            topDonateUI.rankLeft = FindWidget<LJUIImage>("LJUIImageRankBigSelf3", DonatePanel.transform);
            topDonateUI.rankRight = FindWidget<LJUIImage>("LJUIImageRankBigSelf2", DonatePanel.transform);
            topDonateUI.rankCenter = FindWidget<LJUIImage>("LJUIImageRankBigSelf4", DonatePanel.transform);
            topDonateUI.vipImage = FindWidget<LJUIImage>("LJUIImageVipSelf", DonatePanel.transform);
		}

        /// <summary>
        /// Returns false only for null data. Any non-null data is accepted, and the typed battle
        /// data is stored only when it matches. Both queries report to OndataQuery, in any order.
        /// The change handler is removed again in Destroy.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (data == null)
            {
                return false;
            }
			
			// When data is of another type, _alliancebattle keeps its earlier value and the
			// queries still go out.
			if (data is LJUIDataAllianceBattle)
			{
				_alliancebattle = data as LJUIDataAllianceBattle;
			}
			
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OndataQuery, new LJDtAlliance.QPAllianceAfter()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OndataQuery, new LJDtPlayer.QPBase()));
            // Listens for battle data changes so that a replay response, requested by
            // PlayBackRecordBtnClick, can start the replay fight.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
						
            return true;
        }
		
		/// <summary>
		/// Called once for each query answer. Each answer is stored by type, and once both are
		/// present FillData draws the first tab. A later answer, after both are set, redraws the
		/// first tab again.
		/// </summary>
		public void OndataQuery(LJData data)
        {
            if (data != null)
            {                      	
            	if( data is LJDtAlliance)
            	{
            		_alliance = data as LJDtAlliance;
            	}
				
            	if( data is LJDtPlayerMe)
            	{
            		_playerMe = data as LJDtPlayerMe;
            	}
            	
            	if( _alliance != null && _playerMe!=null)
            	{
            		FillData();
            	}
            }
        }
		
		/// <summary>
		/// Scans every change in the batch and acts only on replay responses. There may be several
		/// in one batch, and each starts the fight sequence again.
		/// </summary>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
        	if (data is LJDtAllianceBattle)
        	{        		
        		for (int index = 0; index < changeParams.Count; index++)
				{
					var operate = changeParams[index];
					
					if (operate is LJDtAllianceBattle.OPAllianceBattleFightReplayRes)
					{
						var operateInfo = operate as LJDtAllianceBattle.OPAllianceBattleFightReplayRes;
                        // The replay's RandomSeed is stored into the singleton's CharRank field
                        // before the fight infos, and the fight helper reads both from there.
                        LJUIDataAllianceBattle.Instance.CharRank = operateInfo.FightReplay.RandomSeed;
                        LJUIDataAllianceBattle.Instance.SetAllianceBattleReplyData(operateInfo.FightReplay.FightInfos);  
						
						// The history, main and analytics panels are hidden before the fight
						// starts, so this panel hides itself from inside its own handler.
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleHistory);
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleMain);
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleAnalytics);
						
						LJUIHelperFight.Instance.GoToFight(LJFightType.AllianceWorldAutoReplayFight);
					}
				}
        	}
        }
		/// <summary>
		/// Shows the first-tab view: head-to-head header plus totals. It does not reset the tab
		/// widget's selection, which IntialValues set to index 0.
		/// </summary>
		public void FillData()
		{
            currentRecord = LJUIDataAllianceBattle.Instance.currentAllianceBattleRecord;

			// Content and donation panels are alternatives, and FillData always returns to the
			// content view.
			DonatePanel.SetActive(false);
            ContentPanel.SetActive(true);

            FillTopVsPanel();
           	FillStaticAnalytics();
		}

        #region FillData
		/// <summary>
		/// Builds exactly four rows: fights used, fights left, two-star wins and one-star wins.
		/// Each row shows own value, label, enemy value.
		/// </summary>
		private void FillStaticAnalytics()
        {			
            _scrollMember.ResetPosition();
            _scrollMember.ClearItem();
            analyticMember.Clear();
            
            _scrollMember.CreateItems(4, battleAnalyticItem);
            for (int i = 0; i < 4; i++)
            {
                string itemName = battleAnalyticItem + i;
				
            	var analyMonster = new analyticWrapper();
				analyMonster.leftNum = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmStatistics1");
                analyMonster.CompareCotent = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmType");
				analyMonster.rightNum = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmStatistics2");
                
				analyticMember.Add(analyMonster);
            }			
			
			// Each fighter has two attacks, so fights left is FighterNum*2 minus fights used. For
			// example, 10 fighters with 13 fights used gives 20 - 13 = 7 left.
			int playerLeftFightTime  = currentRecord.FighterNum*2 - currentRecord.Statics.FightTimes;
			int enemyLeftFightTime  = currentRecord.FighterNum*2 - currentRecord.EnemyStatics.FightTimes;			
			
			// Texts come from the localisation keys, and the left and right numbers come from
			// Statics and EnemyStatics of the current record.
			analyticMember[0].FillData(currentRecord.Statics.FightTimes.ToString(), LJUIUtils.Instance.GetString("SumFightTime"),currentRecord.EnemyStatics.FightTimes.ToString());
			analyticMember[1].FillData(playerLeftFightTime.ToString(), LJUIUtils.Instance.GetString("SurplusFight"),enemyLeftFightTime.ToString());
			analyticMember[2].FillData(currentRecord.Statics.TwoStarNum.ToString(), LJUIUtils.Instance.GetString("totalTwoStar"),currentRecord.EnemyStatics.TwoStarNum.ToString());
			analyticMember[3].FillData(currentRecord.Statics.OneStarNum.ToString(), LJUIUtils.Instance.GetString("totalOneStar"),currentRecord.EnemyStatics.OneStarNum.ToString());
		}
				
		/// <summary>
		/// Lists every entry of allianceFightRecord with a replay button. Items are filled in
		/// reverse order, so the last entry of the source list is the first row.
		/// </summary>
		private void FillBattleEvent()
		{
			_scrollMember.ResetPosition();
            _scrollMember.ClearItem();
            battleEventMember.Clear();
			
			int itemCount = LJUIDataAllianceBattle.Instance.allianceFightRecord.Count;
            _scrollMember.CreateItems(itemCount, battleEventItem);
			for (int i = 0; i < itemCount; i++)
            {
                var itemName = battleEventItem + i;
				
				var Event = new BattleEventWrapper();
                Event.playerNameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelName1");
                Event.enemyNameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelName2");
                Event.battleTimeLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmCountDown");
                
                Event.DefendLeftResult =  _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabeSucceed1");
                Event.DefendRightResult = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabeSucceed2");
                
                Event.DefendStar1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarSide3");
                Event.DefendStar2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarSide4");
                Event.AttackStar1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarSide1");
                Event.AttackStar2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarSide2");
                Event.DefendBlackStar1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarBlackSide3");
                Event.DefendBlackStar2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarBlackSide4");
                Event.AttackBlackStar1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarBlackSide1");
                Event.AttackBlackStar2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarBlackSide2");

                Event.playerBackButton = _scrollMember.FindWidget<LJUIButton>(itemName, "LJUIButtonPlayBack");
                Event.playerBackButton.AddMsgHandler(PlayBackRecordBtnClick);
                                       
                battleEventMember.Add(Event);
            }

            var selfAllianceId = LJUIDataAlliance.Instance.AllianceDt.AllianceData.Alliance;			
			
			// A second pass fills the rows after all items exist, so that the wrappers found in
			// the first pass line up with rows by index.
			for (int i = 0; i < itemCount; i++)
            {
            	// Reverse index: with 5 records, row 0 gets record 4 and row 4 gets record 0.
            	var record = LJUIDataAllianceBattle.Instance.allianceFightRecord[itemCount - i - 1];							
            	            	                             	            	
            	// Minutes from the attack until the battle record's EndTime, truncated toward zero
            	// by the int cast. For example, 135.8 minutes becomes 135.
            	var leftTime = (int)((LJUIDataAllianceBattle.Instance.currentAllianceBattleRecord.EndTime - record.AttackTime).TotalMinutes);
            	
                // When IsAttack is true the Char fields go to the left slot. Otherwise the
                // Defender fields go left and the Char fields go right, and the star result is
                // drawn on the other side.
                if (record.IsAttack == true)
                {
                	battleEventMember[i].FillData(record.CharRank, record.CharName, record.DefenderRank, record.DefenderName,
                                                  true, record.Star, leftTime);
                }
                else
                {
                	battleEventMember[i].FillData(record.DefenderRank, record.DefenderName, record.CharRank, record.CharName,
                                                  false, record.Star, leftTime);
                }

                // The record Id travels on the button's userData. PlayBackRecordBtnClick reads it
                // back and sends it in the replay request.
                battleEventMember[i].playerBackButton.userData = record.Id.ToString();
            }
		}

		/// <summary>
		/// Shows one row per key of the own alliance's sortFightRecord. Each row holds up to two
		/// attacks by that member, taken from the first two list entries.
		/// </summary>
		private void FillPlayerRecord()
		{			
            _scrollMember.ResetPosition();
            _scrollMember.ClearItem();
            battleRecordMember.Clear();
			
			// In "only me" mode one item is created before it is known whether the local player
			// has a record. The item is hidden afterwards if no match is found.
			int itemCount = OnlyLookAtMe ? 1 : LJUIDataAllianceBattle.Instance.curAllianceBattleRecord.sortFightRecord.Count;
			_scrollMember.CreateItems(itemCount, battleRecordItem);
			for (int i = 0; i < itemCount; i++)
            {
                var itemName = battleRecordItem + i;
				
                var record = new BattleRecordWrapper();
                // The item GameObject is searched from the panel root by its generated name. Its
                // child named "LJUINaem2" holds the second-attack part of the row.
                record.GO = FindChild(itemName, cachedTransform).gameObject;
                record.playerNameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmCountDown");
                record.playerJobLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmTime");
                record.defend1NameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmName1");
                record.defend2NameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmName2");
                record.Attack1Honour = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNumber1");
                record.Attack2Honour = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNumber2");
                                               
                record.Attack1Star1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStar1");
                record.Attack1Star2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarWin2");
                record.Attack2Star1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStar3");
                record.Attack2Star2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarWin4");
                record.secondAttackGo = FindChild("LJUINaem2", record.GO.transform).gameObject;                                                           
                                       
                battleRecordMember.Add(record);
            }
			// i1 counts written rows separately from dictionary keys. In "only me" mode, skipped
			// keys do not advance it, so the matching record lands in item 0.
			int i1 = 0;
			bool hasLookPlayer = false;
			foreach(var item in LJUIDataAllianceBattle.Instance.curAllianceBattleRecord.sortFightRecord)
			{
				// Dictionary keys are compared with the local CharId, so each key is taken to be
				// an attacker's CharId.
				if( OnlyLookAtMe && item.Key != _playerMe.CharId)
				{
					continue;
				}
				
				if( OnlyLookAtMe)
				{
					hasLookPlayer = true;	
				}
				
				var list = item.Value;
				// With a single attack, the second slot is passed as zero rank, empty name, zero
				// stars and zero honour. The empty name makes FillData hide the second-attack
				// part.
				if( list.Count == 1)
				{
					battleRecordMember[i1].FillData(list[0].CharRank,
													list[0].CharName,
													list[0].JobType,
													list[0].DefenderRank,
													list[0].DefenderName,
													list[0].Star,
													0,
													string.Empty,
													0,
													list[0].Honour,
													0);																
				}
				else
				{
					// With two or more entries, only list[0] and list[1] are shown. Rank, name and
					// job always come from list[0].
					battleRecordMember[i1].FillData(list[0].CharRank,
													list[0].CharName,
													list[0].JobType,
													list[0].DefenderRank,
													list[0].DefenderName,
													list[0].Star,
													list[1].DefenderRank,
													list[1].DefenderName,
													list[1].Star,
													list[0].Honour,
													list[1].Honour);
				}
					
				i1++;
			}
			// If the local player has no entry, the one pre-created item stays unfilled and is
			// hidden.
			if( OnlyLookAtMe && !hasLookPlayer)
			{
				battleRecordMember[0].GO.SetActive(false);	
			}
		}
		
		/// <summary>
		/// Same layout and per-key logic as FillPlayerRecord, read from the enemy alliance's
		/// sortFightRecord. It has no "only me" filter, and every key produces a row.
		/// </summary>
		private void FillEnemyRecord()
		{			
            _scrollMember.ResetPosition();
            _scrollMember.ClearItem();
            battleRecordMember.Clear();
			
		    int itemCount = LJUIDataAllianceBattle.Instance.curAllianceEnemyBattleRecord.sortFightRecord.Count;
			_scrollMember.CreateItems(itemCount, battleRecordItem);
			for (int i = 0; i < itemCount; i++)
            {
                var itemName = battleRecordItem + i;
				
                var record = new BattleRecordWrapper();
                record.GO = FindChild(itemName, cachedTransform).gameObject;
                record.playerNameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmCountDown");
                record.playerJobLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmTime");
                record.defend1NameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmName1");
                record.defend2NameLabel = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNmName2");
                record.Attack1Honour = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNumber1");
                record.Attack2Honour = _scrollMember.FindWidget<LJUILabel>(itemName, "LJUILabelNumber2");
                                               
                record.Attack1Star1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStar1");
                record.Attack1Star2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarWin2");
                record.Attack2Star1 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStar3");
                record.Attack2Star2 = _scrollMember.FindWidget<LJUIImage>(itemName, "LJUIImageStarWin4");
                record.secondAttackGo = FindChild("LJUINaem2", record.GO.transform).gameObject;                                                           
                                       
                battleRecordMember.Add(record);
            }
						
			int i1 = 0;
			foreach(var item in LJUIDataAllianceBattle.Instance.curAllianceEnemyBattleRecord.sortFightRecord)
			{
				var list = item.Value;														
			    if( list.Count == 1)
                {
                    battleRecordMember[i1].FillData(list[0].CharRank,
                                                    list[0].CharName,
                                                    list[0].JobType,
                                                    list[0].DefenderRank,
                                                    list[0].DefenderName,
                                                    list[0].Star,
                                                    0,
                                                    string.Empty,
                                                    0,
                                                    list[0].Honour,
                                                    0);																
                }
                else
                {
                    battleRecordMember[i1].FillData(list[0].CharRank,
                                                    list[0].CharName,
                                                    list[0].JobType,
                                                    list[0].DefenderRank,
                                                    list[0].DefenderName,
                                                    list[0].Star,
                                                    list[1].DefenderRank,
                                                    list[1].DefenderName,
                                                    list[1].Star,
                                                    list[0].Honour,
                                                    list[1].Honour);
                }
                    
                i1++;
			}
		}
		
		/// <summary>
		/// Builds the donation ranking in the second scroll list and fills the fixed top row for
		/// the local player.
		/// </summary>
		private void FillDotateInfoRank()
		{
			_scrollMember.ResetPosition();
            _scrollDotateMember.ClearItem();
			battleDotateMember.Clear();

            // Without a current record the donation panel is hidden again, even though the tab
            // handler just showed it.
            if (currentRecord == null)
            {
                DonatePanel.SetActive(false);
                return;
            }

			Dictionary<string, LJDonateItemInfo> AllianceDonateInfo = currentRecord.DonateItems;	
			
			// With no donations, no list rows are created. The top row shows the local player with
			// rank -1, which hides the rank icon, and zero count and honour.
			if( AllianceDonateInfo == null || AllianceDonateInfo.Count == 0)
			{
				topDonateUI.FillData(-1,_playerMe.HeadIconResId,_playerMe.Level,(int)_playerMe.VipLevel,_playerMe.Name,"0","0");
				return;
			}

			int itemCount = AllianceDonateInfo.Count;
            _scrollDotateMember.CreateItems(itemCount, battleDotateItem);
            for (int i = 0; i < itemCount; i++)
            {
                var itemName = battleDotateItem + i;
				var item = new BattleDotateWrapper();				
				item.LabelName = _scrollDotateMember.FindWidget<LJUILabel>(itemName, "LJUILabelNameName");
                item.LabelDotateNum = _scrollDotateMember.FindWidget<LJUILabel>(itemName, "LJUILabelNameValueQuantity");
                item.LabelHonour = _scrollDotateMember.FindWidget<LJUILabel>(itemName, "LJUILabelNameKeyQuantity");
                item.ImgPhoto = _scrollDotateMember.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon");
                item.LabelVip = _scrollDotateMember.FindWidget<LJUILabel>(itemName, "LJUILabelLevelInfo");
                item.LabelLevel = _scrollDotateMember.FindWidget<LJUILabel>(itemName, "LJUILabelLevelInfoRank1");
				                                                               
                item.rankLeft = _scrollDotateMember.FindWidget<LJUIImage>(itemName, "LJUIImageRankBig3");
                item.rankRight = _scrollDotateMember.FindWidget<LJUIImage>(itemName, "LJUIImageRankBig2");
                item.rankCenter = _scrollDotateMember.FindWidget<LJUIImage>(itemName, "LJUIImageRankBig4");
                item.vipImage = _scrollDotateMember.FindWidget<LJUIImage>(itemName, "LJUIImageVip");
				battleDotateMember.Add(item);
            }
			// The dictionary's values are copied to a list so they can be sorted by position. The
			// keys are not used.
			List<LJDonateItemInfo> infos = new List<LJDonateItemInfo>();
			foreach(var item in AllianceDonateInfo)
			{
				infos.Add(item.Value);				
			}
			// Both sorts are stable because they swap only on strict greater-than. Sorting by
			// ItemNum first and then by Honours gives order by Honours descending, with ties
			// ordered by ItemNum descending. For example, (honour 5, items 2), (5, 9) and (8, 1)
			// become (8, 1), (5, 9), (5, 2).
			BubbleSortNumber(infos);
			BubbleSortContribution(infos);
			
			bool IncludePlayer=false;
			// Ranks are 1-based positions in the sorted list. The local player's entry also fills
			// the top row with the same rank, for example index 4 gives rank 5.
			for( int i=0; i< infos.Count; i++)
			{
				if( infos[i].PlayerInfo.CharId == _playerMe.CharId)
				{
					topDonateUI.FillData(i+1,infos[i].PlayerInfo.LogoId,infos[i].PlayerInfo.Level,
						(int)infos[i].PlayerInfo.VipRank,infos[i].PlayerInfo.Name,
						infos[i].ItemNum.ToString(),infos[i].Honours.ToString());
					IncludePlayer=true;
				}
				battleDotateMember[i].FillData(i+1,infos[i].PlayerInfo.LogoId,infos[i].PlayerInfo.Level,(int)infos[i].PlayerInfo.VipRank,
					infos[i].PlayerInfo.Name,infos[i].ItemNum.ToString(),infos[i].Honours.ToString());
			}
			// If the local player is not among the donors, the top row falls back to their own
			// profile with rank -1 and zero values.
			if( IncludePlayer == false )
			{
				topDonateUI.FillData(-1,_playerMe.HeadIconResId,_playerMe.Level,(int)_playerMe.VipLevel,_playerMe.Name,"0","0");
			}
		}
		
		/// <summary>
		/// Stable descending bubble sort by ItemNum, in place. Each pass walks from the end toward
		/// i and bubbles the largest remaining value to position i. Lists with 0 or 1 entries skip
		/// the loop.
		/// </summary>
		void BubbleSortNumber(List<LJDonateItemInfo> infos)
		{
	        int count = infos.Count;

	        int i = 0;
	        int j = 0;
	        LJDonateItemInfo itemp;
	        int flag = 0;            

	        for (i = 0; i < count - 1; i++)
				{
	            flag = 0;
	            // Comparing j with j-1 from the back means equal values never swap, which keeps
	            // the order of equal items.
	            for (j = count - 1; j > i; j--)
				{
	                if (infos[j].ItemNum > infos[j - 1].ItemNum)
					{
	                    itemp = infos[j];
	                    infos[j] = infos[j - 1];
	                    infos[j - 1] = itemp;
	                    flag = 1;
	                }                    
	            }
	            // A pass with no swaps means the list is already in order, so the remaining passes
	            // are skipped.
	            if (flag == 0)
					{
						break;
	            }                
	        }
		}
		/// <summary>
		/// Same stable bubble sort keyed on Honours. It runs second, so Honours becomes the main
		/// key and the earlier ItemNum order only settles ties.
		/// </summary>
		void BubbleSortContribution(List<LJDonateItemInfo> infos)
		{
	        int count = infos.Count;

	        int i = 0;
	        int j = 0;
	        LJDonateItemInfo itemp;
	        int flag = 0;            

	        for (i = 0; i < count - 1; i++)
				{
	            flag = 0;
	            for (j = count - 1; j > i; j--)
				{
	                if (infos[j].Honours > infos[j - 1].Honours)
					{
	                    itemp = infos[j];
	                    infos[j] = infos[j - 1];
	                    infos[j - 1] = itemp;
	                    flag = 1;
	                }                    
	            }
	            if (flag == 0)
					{
						break;
	            }                
	        }
		}
		/// <summary>
		/// Comparator ordering by Honours descending. It returns 1 when info1 has fewer honours, -1
		/// when it has more, and 0 on a tie.
		/// </summary>
		private int SortAllianceDonateItem(LJDonateItemInfo info1, LJDonateItemInfo info2)
	    {
	        if (info1.Honours < info2.Honours)
	        {
	            return 1;
	        }
	        else if (info1.Honours > info2.Honours)
	        {
	            return -1;
	        }

	        return 0;
	    }
		#endregion

		/// <summary>
		/// Shows the two-alliance header. The local alliance's logo and name come from _alliance,
		/// the enemy's from currentRecord, and both star bars use FighterNum*2 as the maximum.
		/// </summary>
		private void FillTopVsPanel()
        {            
			TopVsPanel.SetActive(true);
			TopplayerPanel.SetActive(false);
			
			// While the battle is still being fought, the win and loss images are hidden.
			// Otherwise they are shown with sprites set by FillData.
			if (LJUIDataAllianceBattle.Instance.bFighting)
			{
				topVsUI.enemyBattleResultImg.cachedTransform.gameObject.SetActive(false);
				topVsUI.playerBattleResultImg.cachedTransform.gameObject.SetActive(false);
			}
			else
			{
				topVsUI.enemyBattleResultImg.cachedTransform.gameObject.SetActive(true);
				topVsUI.playerBattleResultImg.cachedTransform.gameObject.SetActive(true);
			}
			
			topVsUI.FillData(_alliance.AllianceData.LogoId,
                             currentRecord.AllianceLogo,
							 _alliance.AllianceData.Name,
                             currentRecord.AllianceName,
                             currentRecord.IsWin,
                             currentRecord.Statics.Stars,
                             currentRecord.EnemyStatics.Stars,
                             currentRecord.FighterNum*2);		 
		}
		
		/// <summary>
		/// Shows the single-alliance header for the own side when the argument is true and for the
		/// enemy otherwise. Both use FighterNum*2 as the bar maximum.
		/// </summary>
		private void FillPlayerPanel(bool IsPlayerAlliance)
		{
			TopVsPanel.SetActive(false);
			TopplayerPanel.SetActive(true);

            // The "only me" toggle appears only when tab index 2, the own player record tab, is
            // selected.
            topPlayerUI.lookMeBtn.cachedTransform.gameObject.SetActive(tab.GetSelectedIndex() == 2);
			
			if (IsPlayerAlliance)
            {
                topPlayerUI.FillData(_alliance.AllianceData.LogoId, _alliance.AllianceData.Name, currentRecord.Statics.Stars, currentRecord.FighterNum*2);
			}
            else if (currentRecord.Id == null)
            {
                // A record without an Id takes the enemy logo, name and stars from the battle data
                // given in SetData rather than from the record.
                topPlayerUI.FillData(_alliancebattle.EnemyAllianceLogo, _alliancebattle.EnemyAllianceName, _alliancebattle.EnemyStar, currentRecord.FighterNum*2);
            }
            else
            {
                // Otherwise the enemy values come from the record itself, whose AllianceName and
                // AllianceLogo belong to the opposing side, as in FillTopVsPanel.
                topPlayerUI.FillData(currentRecord.AllianceLogo, currentRecord.AllianceName, currentRecord.EnemyStatics.Stars, currentRecord.FighterNum*2);
            }
		}
		#region Function Handler
		/// <summary>
		/// Tab indices: 0 totals, 1 events, 2 own members' records, 3 enemy members' records, 4
		/// donation ranking. Indices outside 0 to 4 only reset the panel visibility.
		/// </summary>
		private void OnTabClick(object obj)
        {
            var tab = (LJUITab) obj;
            var curTabIndex = tab.GetSelectedIndex();
			
			// Every tab starts from the content view. Only the donation tab switches back to
			// DonatePanel.
			DonatePanel.SetActive(false);
            ContentPanel.SetActive(true);

            switch (curTabIndex)
            {
                case 0:
                {
                	FillTopVsPanel();
                	FillStaticAnalytics(); 
                }
                   break;
                case 1:
                {
                	FillTopVsPanel();
                	FillBattleEvent();
                }
                	break;
                case 2: 
                {
                	FillPlayerPanel(true);
                	FillPlayerRecord();
                }
                	break;
				case 3:
				{
					FillPlayerPanel(false);
                	FillEnemyRecord();
				}
					break;
				case 4: 
                {
					DonatePanel.SetActive(true);
                    ContentPanel.SetActive(false);
                     
                	FillDotateInfoRank();
                }
                	break;
                    
            }
        }

        /// <summary>
        /// Closing is forwarded as a message. No teardown is done here.
        /// </summary>
        private void OnCloseBtnClick(object obj)
        {
			SendMessage(CloseBtnClickEvent);
        }
		
		/// <summary>
		/// Copies the toggle state into OnlyLookAtMe and rebuilds the own record list so the filter
		/// takes effect at once.
		/// </summary>
		private void OnlyLookMeBtnClick(object obj)
		{
            var state = topPlayerUI.lookMeBtn.GetToggleState();
            if (state)
            {                
                OnlyLookAtMe =  true;
            }
			else
			{				
				OnlyLookAtMe =  false;
			}
            FillPlayerRecord();
		}

        /// <summary>
        /// Reads the record Id stored on the clicked button by FillBattleEvent, and ignores buttons
        /// without one.
        /// </summary>
        private void PlayBackRecordBtnClick(object obj)
        {
            var tempBtn = obj as LJUIButton;

            var tempid = tempBtn.userData;
			
			if( string.IsNullOrEmpty(tempid) )
			{
				return ;
			}
			
			// The fight stage number is set to 1 before the replay request. The fight itself
			// starts later, in OnDataChange, when the response arrives.
			LJUIHelperFight.Instance.AllianceFightStageNum = 1;
            var opReplay = new LJDtAllianceBattle.OPAllianceBattleFightReplay();
            opReplay.Id = tempid;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, opReplay));			
        }
        #endregion
		
		/// <summary>
		/// If the scale animation is not done, the panel only marks delayDestroy and returns.
		/// Otherwise it removes the change handler registered in SetData, drops the scroll list
		/// references and runs the base teardown.
		/// </summary>
		public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
			
			_scrollDotateMember = null;
			_scrollMember = null;	
			base.Destroy();
        }
		
		#region WrapperClass
		/// <summary>
		/// Holds the widgets of the two-alliance header. The player fields are the local side and
		/// the enemy fields the opposing side.
		/// </summary>
		public class TopVsWrapper
		{
			public LJUIImage playerIcon;
			public LJUIImage enemyIcon;
			public LJUILabel allianceName;
			public LJUILabel enemyallianceName;
			public LJUIProgressBar playerBar;
			public LJUILabel playerBarLabel;
			public LJUILabel enemyBarLabel;
			public LJUIProgressBar enemyBar;
			public LJUILabel playerbattleResult;
			public LJUILabel enemybattleResult;
			public LJUIImage playerBattleResultImg;
			public LJUIImage enemyBattleResultImg;
			public TopVsWrapper()
			{				
			}
			
			/// <summary>
			/// Sets both logos, names and star bars, then writes the result texts and sprites,
			/// swapping them according to bPlayerWin.
			/// </summary>
			public void FillData(int playerIconImage,int enmeyPlayerIconImage,string allianceNameStr,
                                 string enemyAllianceNameStr, bool bPlayerWin, int playerStar,int enemyStar,int maxStar)
			{
				playerIcon.SetIcon(playerIconImage);
				enemyIcon.SetIcon(enmeyPlayerIconImage);
				allianceName.SetText(allianceNameStr);
				enemyallianceName.SetText(enemyAllianceNameStr);
				// Bars show stars as a fraction of maxStar. For example, 14 of 20 gives 0.7 with
				// the label "14/20".
				playerBar.SetValue(playerStar/(float)maxStar);
				enemyBar.SetValue(enemyStar/(float)maxStar);
				playerBarLabel.SetText(playerStar+"/"+maxStar);
				enemyBarLabel.SetText(enemyStar+"/"+maxStar);
				// Both result labels and images always get opposite values, so exactly one side
				// shows win.
				if( bPlayerWin == true )
				{
					playerbattleResult.SetTextByKeyWord("SideWin");
					enemybattleResult.SetTextByKeyWord("SideLose");
					
					playerBattleResultImg.SetSpriteByName("UIIconWinNew");
					enemyBattleResultImg.SetSpriteByName("UIIconLoseNew");
				}
				else
				{
					playerbattleResult.SetTextByKeyWord("SideLose");
					enemybattleResult.SetTextByKeyWord("SideWin");
					
					playerBattleResultImg.SetSpriteByName("UIIconLoseNew");
					enemyBattleResultImg.SetSpriteByName("UIIconWinNew");
				}
			}
			
			/// <summary>
			/// Destroys the images and bars and clears their references. The name and bar labels
			/// are left as they are.
			/// </summary>
			public void Release()
			{		
                if (playerIcon != null)
				{
					playerIcon.Destroy();
					playerIcon = null;
				}
				
				if (enemyIcon != null)
				{
					enemyIcon.Destroy();
					enemyIcon = null;
				}

                if (enemyBar !=null)
                {
                    enemyBar.Destroy();
                    enemyBar = null;
                }
                if (playerBar != null)
                {
                    playerBar.Destroy();
                    playerBar = null;
                }
                if (enemyBattleResultImg != null)
                {
                    enemyBattleResultImg.Destroy();
                    enemyBattleResultImg = null;
                }
                if (playerBattleResultImg != null)
                {
                    playerBattleResultImg.Destroy();
                    playerBattleResultImg = null;
                }
			}
		}
        
		/// <summary>
		/// Holds the single-alliance header widgets and the "only me" toggle.
		/// </summary>
		public class TopPlayerWrapper
		{
			public LJUIImage playerIconImage;
			public LJUILabel allianceNameLabel;
			public LJUIProgressBar playerBar;
			public LJUILabel playerBarLabel;
            public LJUIToggleButton lookMeBtn;
			
			public TopPlayerWrapper()
			{
			}
						
			/// <summary>
			/// maxStar is the denominator of the bar. For example, 9 stars of 20 gives 0.45 and
			/// "9/20".
			/// </summary>
			public void FillData(int allianceIcon, string allianceName, int star,int maxStar)
			{
				playerIconImage.SetIcon(allianceIcon);
				playerBarLabel.SetText(star+"/"+maxStar);
				playerBar.SetValue(star/(float)maxStar);
				allianceNameLabel.SetText(allianceName);
			}
			
			/// <summary>
			/// Clears the label references, and destroys and clears the icon, bar and toggle.
			/// </summary>
			public void Release()
			{								
				allianceNameLabel = null;
				playerBarLabel = null;
				if (playerIconImage != null)
				{
					playerIconImage.Destroy();
					playerIconImage = null;
				}
                if (playerBar != null)
                {
                    playerBar.Destroy();
                    playerBar = null;
                }
                if (lookMeBtn != null)
                {
                    lookMeBtn.Destroy();
                    lookMeBtn = null;
                }
			}
		}
        
        /// <summary>
        /// Holds one totals row: own value, localised label, enemy value.
        /// </summary>
        public class analyticWrapper
		{
			public GameObject Go;
            public LJUILabel leftNum;
            public LJUILabel CompareCotent;
            public LJUILabel rightNum;
			
			public analyticWrapper()
			{
			}
			
			/// <summary>
			/// All three texts are set as given, and no formatting is applied.
			/// </summary>
			public void FillData(string left,string content,string right)
			{				
				leftNum.SetText(left);
				CompareCotent.SetText(content);
				rightNum.SetText(right);				
			}
			
			public void Release()
			{
				leftNum = null;
				CompareCotent = null;
				rightNum = null;
			}
		}

        /// <summary>
        /// Holds one member row: attacker name and job, and up to two attacks, each with defender
        /// name, stars and honour.
        /// </summary>
        public class BattleRecordWrapper
        {
            public GameObject GO;
            public GameObject secondAttackGo;
            public LJUILabel playerNameLabel;
            public LJUILabel playerJobLabel;
            public LJUILabel defend1NameLabel;
            public LJUILabel defend2NameLabel;
            public LJUIImage Attack1Star1;
            public LJUIImage Attack1Star2;
            public LJUIImage Attack2Star1;
            public LJUIImage Attack2Star2;
            public LJUILabel Attack1Honour;
            public LJUILabel Attack2Honour;

            public BattleRecordWrapper()
            {
            }

            /// <summary>
            /// Resets all stars first, because items are rebuilt per fill and the star images keep
            /// their last visibility otherwise. Then each part is drawn from the arguments.
            /// </summary>
            public void FillData(int AttackRank,
                                 string AttackName, LJAllianceJobType vocation,
                                 int defend1Rank, string defend1Name, int star1,
                                 int defend2Rank, string defend2Name, int star2,
                                 int honour1, int honour2)
            {
                Attack1Star1.Visible = false;
                Attack1Star2.Visible = false;
                Attack2Star1.Visible = false;
                Attack2Star2.Visible = false;
                
                // Rank 0 means no rank prefix. For example, rank 3 with a name gives "3." followed
                // by the name.
                if (AttackRank != 0)
                {
                    playerNameLabel.SetText(AttackRank + "." + AttackName);
                }
                else
                {
                    playerNameLabel.SetText(AttackName);
                }
                
                // Only these four job values set the label. Any other value leaves its previous
                // text.
                if (vocation == LJAllianceJobType.Chairman)
                {
                    playerJobLabel.SetTextByKeyWord("Chairman");
                }
                if (vocation == LJAllianceJobType.Leaguer)
                {
                    playerJobLabel.SetTextByKeyWord("Member");
                }
                if (vocation == LJAllianceJobType.Presbyter)
                {
                    playerJobLabel.SetTextByKeyWord("OldMan");
                }
                if (vocation == LJAllianceJobType.None)
                {
                    playerJobLabel.SetText(string.Empty);
                }

                if (defend1Rank != 0)
                {
                    defend1NameLabel.SetText(defend1Rank + "." + defend1Name);      
                }
                else
                {
                    defend1NameLabel.SetText(defend1Name);      
                }
                // Stars count up to two: 1 shows the first image, 2 shows both, and 0 shows none.
                if (star1 >= 1)
                {
                    Attack1Star1.Visible = true;
                }
                if (star1 == 2)
                {
                    Attack1Star2.Visible = true;
                }
                if (star2 >= 1)
                {
                    Attack2Star1.Visible = true;
                }
                if (star2 == 2)
                {
                    Attack2Star2.Visible = true;
                }

                // The second-attack part is hidden unless a defender name is given, so a
                // one-attack member never shows stale second-attack data.
                secondAttackGo.SetActive(false);
                if (!string.IsNullOrEmpty(defend2Name))
                {
                    secondAttackGo.SetActive(true);                    
                    if (defend2Rank != 0)
                    {
                        defend2NameLabel.SetText(defend2Rank + "." + defend2Name);      
                    }
                    else
                    {
                        defend2NameLabel.SetText(defend2Name);      
                    }

                    Attack2Honour.SetText(honour2.ToString());      
                }
                // The first attack's honour is always written. The second is written only when the
                // second part is shown.
                Attack1Honour.SetText(honour1.ToString());      
				
            }

            /// <summary>
            /// Clears the label and GameObject references and destroys the four star images.
            /// </summary>
            public void Release()
            {
                playerNameLabel = null;
                playerJobLabel = null;
                Attack1Honour = null;
                defend1NameLabel = null;
                defend2NameLabel = null;
                Attack2Honour = null;
                Attack1Honour = null;
                if (Attack1Star1 != null)
                {
                    Attack1Star1.Destroy();
                    Attack1Star1 = null;
                }
                if (Attack2Star1 != null)
                {
                    Attack2Star1.Destroy();
                    Attack2Star1 = null;
                }
                if (Attack2Star2 != null)
                {
                    Attack2Star2.Destroy();
                    Attack2Star2 = null;
                }
                if (Attack1Star2 != null)
                {
                    Attack1Star2.Destroy();
                    Attack1Star2 = null;
                }
                GO = null;
            }
        }

        /// <summary>
        /// Holds one event row: names, time text, star images for both sides and the replay button.
        /// </summary>
        public class BattleEventWrapper
        {
            public GameObject GO;
            public LJUILabel playerNameLabel;
            public LJUILabel enemyNameLabel;
            public LJUILabel battleTimeLabel;

            public LJUIImage AttackStar1;
            public LJUIImage AttackStar2;
            public LJUIImage DefendStar1;
            public LJUIImage DefendStar2;
            public LJUIImage AttackBlackStar1;
            public LJUIImage AttackBlackStar2;
            public LJUIImage DefendBlackStar1;
            public LJUIImage DefendBlackStar2;

            public LJUILabel DefendLeftResult;
            public LJUILabel DefendRightResult;

            public LJUIButton playerBackButton;

            public BattleEventWrapper()
            {
            }

            /// <summary>
            /// Hides all stars and both result labels, then shows the grey star background and the
            /// result on the side chosen by bPlayerAttack.
            /// </summary>
            public void FillData(int AttackRank, string AttackName, int DefendRank, string DefendName, 
				bool bPlayerAttack, int star, int leftTime)
            {				
                AttackStar2.Visible = false;
                AttackStar1.Visible = false;
                DefendStar1.Visible = false;
                DefendStar2.Visible = false;
				AttackBlackStar1.Visible = false;
                AttackBlackStar2.Visible = false;
                DefendBlackStar1.Visible = false;
                DefendBlackStar2.Visible = false;
				
				DefendRightResult.Visible = false;
				DefendLeftResult.Visible = false;
				if (AttackRank != 0)
                {
                	playerNameLabel.SetText(AttackRank + "." + AttackName);
                }
				else
				{
					playerNameLabel.SetText(AttackName);
				}
                
                if (DefendRank != 0)
                {
                	enemyNameLabel.SetText(DefendRank + "." + DefendName);
                }
				else
				{
					enemyNameLabel.SetText(DefendName);
				}
                	
                // Minutes above 60 use the hours-and-minutes format. For example, 135 gives 2 and
                // 15, while exactly 60 uses the minutes-only format.
                if (leftTime > 60)
                {
                	battleTimeLabel.SetText(string.Format(LJUIUtils.Instance.GetString("finishBattleTimeFormat2"),
                                                                leftTime/60,leftTime%60));
                }
                else
                {
                	battleTimeLabel.SetText(string.Format(LJUIUtils.Instance.GetString("finishBattleTimeFormat1"),
                                                                leftTime));
                }

                // When the left side attacked, the result is shown on the right, the defender's
                // side, and gold stars are drawn over the left side's grey stars.
                if (bPlayerAttack == true)
                {
					AttackBlackStar1.Visible = true;
					AttackBlackStar2.Visible = true;
					
					DefendRightResult.Visible = true;
					// Zero stars means the defence held, shown in green. One or two stars means
					// the defence fell, shown in red.
					if(star == 0)
					{
						DefendRightResult.SetTextByKeyWord("DefendWin");
						DefendRightResult.SetColor(Color.green);
					}
					else
					{
                    	if (star >= 1)
    	                {
    	                    AttackStar1.Visible = true;
    	                }
    	                if (star == 2)
    	                {
    	                    AttackStar2.Visible = true;
    	                }
						DefendRightResult.SetTextByKeyWord("defendLose");
						DefendRightResult.SetColor(Color.red);
					}
                }
                else
                {
					// The mirror case: the right side attacked, so stars are drawn on the
					// defend-side images and the result on the left label.
					DefendBlackStar1.Visible = true;
					DefendBlackStar2.Visible = true;
					
					DefendLeftResult.Visible = true;
					if(star == 0)
					{
						DefendLeftResult.SetTextByKeyWord("DefendWin");
						DefendLeftResult.SetColor(Color.green);
					}
					else
					{
	                    if (star >= 1)
	                    {
	                        DefendStar1.Visible = true;
	                    }
	                    if (star == 2)
	                    {
	                        DefendStar2.Visible = true;
	                    }
						DefendLeftResult.SetTextByKeyWord("defendLose");
						DefendLeftResult.SetColor(Color.red);
					}
                }
            }

            /// <summary>
            /// Clears label references, and destroys and clears every star image and the replay
            /// button.
            /// </summary>
            public void Release()
            {
                playerNameLabel = null;
                enemyNameLabel = null;
                battleTimeLabel = null;
                DefendLeftResult = null;
                DefendRightResult = null;
                if (AttackStar1 != null)
                {
                    AttackStar1.Destroy();
                    AttackStar1 = null;
                }
                if (AttackStar2 != null)
                {
                    AttackStar2.Destroy();
                    AttackStar2 = null;
                }
                if (DefendStar1 != null)
                {
                    DefendStar1.Destroy();
                    DefendStar1 = null;
                }
                if (DefendStar2 != null)
                {
                    DefendStar2.Destroy();
                    DefendStar2 = null;
                }
                if (AttackBlackStar1 != null)
                {
                    AttackBlackStar1.Destroy();
                    AttackBlackStar1 = null;
                }
                if (AttackBlackStar2 != null)
                {
                    AttackBlackStar2.Destroy();
                    AttackBlackStar2 = null;
                }
                if (DefendBlackStar1 != null)
                {
                    DefendBlackStar1.Destroy();
                    DefendBlackStar1 = null;
                }
                if (DefendBlackStar2 != null)
                {
                    DefendBlackStar2.Destroy();
                    DefendBlackStar2 = null;
                }
                if (playerBackButton != null)
                {
                    playerBackButton.Destroy();
                    playerBackButton = null;
                }
                GO = null;
            }
        }
		
		/// <summary>
		/// Holds one donation row, and also the fixed local player row, with rank icons, avatar,
		/// level, VIP, donated count and honour.
		/// </summary>
		class BattleDotateWrapper
		{
			public GameObject Go;
			public LJUIImage ImgPhoto;
			public LJUILabel LabelVip;
			public LJUILabel LabelLevel;
			public LJUILabel LabelName;
			public LJUILabel LabelDotateNum;
			public LJUILabel LabelHonour;
			
			public LJUIImage rankLeft;
            public LJUIImage rankRight;
            public LJUIImage rankCenter;
			
			public LJUIImage vipImage;
			
			public LJUIButton clickBtn;
			
			public string charId;
			public BattleDotateWrapper()
			{
			}
			/// <summary>
			/// Picks the rank icon layout from rank, then sets avatar and texts. VIP level 0 hides
			/// both the VIP image and its label.
			/// </summary>
			public void FillData(int rank, int photoId, int level, int vipLevel, string name, string dotateNum, string honour)
			{
				// Ranks below ten use the centre image alone. Ranks of ten and more use left and
				// right digit images.
				if (rank < 10)
				{
					rankLeft.SetVisible(false);
					rankRight.SetVisible(false);
					rankCenter.SetVisible(true);
					switch (rank)
					{
						// Rank -1 marks the local player outside the ranking and leaves the centre
						// image hidden. Ranks 1 to 3 get dedicated sprites, and other single-digit
						// values use the numbered sprite.
						case -1:
							rankCenter.Visible = false;
							break;
						case 1:
							rankCenter.SetSpriteByName("UINewIcon1st");
							break;
						case 2:
							rankCenter.SetSpriteByName("UINewIcon2nd");
							break;
						case 3:
							rankCenter.SetSpriteByName("UINewIcon3rd");
							break;
						default:
							rankCenter.SetSpriteByName("UINewIcon" + rank.ToString());
							break;
					}
					// Resizes the image to the size of the sprite just chosen.
					rankCenter.MakePixelPerfect();
				}
				else
				{
					rankLeft.SetVisible(true);
					rankRight.SetVisible(true);
					rankCenter.SetVisible(false);
					
					// Splits the rank into tens and units digits. For example, 23 uses the "2"
					// sprite on the left and the "3" sprite on the right.
					rankLeft.SetSpriteByName("UINewIcon" + rank / 10);
					rankRight.SetSpriteByName("UINewIcon" + rank % 10);
					
					rankLeft.MakePixelPerfect();
					rankRight.MakePixelPerfect();
				}
				
				// Makes the row's GameObject active, and ClearData makes it inactive again.
				UIUtils.SetActive(Go, true);
				
				ImgPhoto.SetIcon(photoId);
				LabelDotateNum.SetText(dotateNum);
				LabelHonour.SetText(honour);
				LabelLevel.SetText(level.ToString());
				LabelName.SetText(name);
				LabelVip.SetText(vipLevel.ToString());
				if (vipLevel == 0)
				{
					vipImage.Visible = false;
					LabelVip.Visible = false;
				}
				else
				{
					vipImage.Visible = true;
					LabelVip.Visible = true;
				}				
			}
			
			public void ClearData()
			{    
				UIUtils.SetActive(Go, false);
			}
			
			/// <summary>
			/// Clears references to the labels, row and button, and destroys the avatar and the
			/// three rank images.
			/// </summary>
			public void Release()
			{				
				Go = null;
                if (ImgPhoto != null)
                {
                    ImgPhoto.Destroy();
                    ImgPhoto = null;
                }
				LabelLevel = null;
				LabelHonour = null;
				LabelDotateNum = null;
				LabelVip = null;
				LabelName = null;
                if (rankLeft != null)
                {
                    rankLeft.Destroy();
                    rankLeft = null;
                }
                if (rankCenter != null)
                {
                    rankCenter.Destroy();
                    rankCenter = null;
                }
                if (rankRight != null)
                {
                    rankRight.Destroy();
                    rankRight = null;
                }
				clickBtn = null;
			}
		}
		#endregion
	}
}
