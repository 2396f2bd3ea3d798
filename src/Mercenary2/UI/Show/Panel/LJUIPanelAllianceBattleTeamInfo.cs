/*
 * Shows one alliance-battle member's two hero lineups, four donated prop slots and fight records,
 * with a layout that depends on the battle phase and on whether the member is on the player's own
 * team. IntialValues finds the widgets and destroys the sub-views the current phase does not use.
 * InitData then sends data queries, and OnDataQuery stores each reply; FillData fills the view
 * only once the player, hero config, alliance battle, alliance and number config have all arrived.
 * Prop slots are numbered 1 to 4 through button userData, which the click handlers map to
 * team1/team2 items and to donate positions. OnDataChange turns replay replies into a replay fight
 * and donate replies into a prop-slot refresh, and the change handler is registered only while the
 * panel is on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelAllianceBattleTeamInfo : LJUIPanel
	{
		/// <summary>
		/// Sent by OnChallgeBtnClick once the fighting and fight-count checks pass.
		/// </summary>
		public const string AttackBtnEvent = "AttackBtnEvent";
		/// <summary>
		/// Prefix for defend-record scroll items: CreateItems receives it, and each item is then
		/// found by prefix plus zero-based index, so the third item is UITabName + 2.
		/// </summary>
		private const string UITabName = "LJUIFighhtRecord";
		/// <summary>
		/// Data objects set by OnDataQuery as their queries answer; FillData needs all five of
		/// these data fields before it runs.
		/// </summary>
		private LJDtPlayerMe _dtPlayerMe;
		private LJPlayerInfo _playerInfo;
		private LJDtAllianceBattle _allianceBattle;
		private LJDtPNumberSettingCfg _numberCfg;
		private LJDtHeroCfg heroCfg;
		private LJDtAlliance _dtalliance;
		public LJUIPanelAllianceBattleTeamInfo(int id)
			: base(id)
		{

		}

		/// <summary>
		/// One wrapper per defend-record scroll item, rebuilt by FillDefendRecord and released in
		/// Destroy.
		/// </summary>
		private List<LJFightRecordWrapper> recordWrapper = new List<LJFightRecordWrapper>();

		/// <summary>
		/// team1 owns hero slots 1 to 5 and prop slots 1 and 2; team2 owns hero slots 6 to 10 and
		/// prop slots 3 and 4.
		/// </summary>
		public MemberWrapper team1;
		public MemberWrapper team2;

		/// <summary>
		/// Attack-record widgets are only looked up outside Prepare for the own team, so in any
		/// other case these fields stay null.
		/// </summary>
		private LJUILabel attackName1;
		private LJUILabel attackName2;
		private LJUIImage round1star1;
		private LJUIImage round1star2;
		private LJUIImage round2star1;
		private LJUIImage round2star2;

		private LJUIButton playBackBtn1;
		private LJUIButton playBackBtn2;

		private LJUIScrollist _scrollMember;

		/// <summary>
		/// Header widgets for the viewed member, filled from the first lineup in FillData.
		/// </summary>
		public LJUILabel LabelLevel;
		public LJUIImage IconPhoto;
		public LJUIImage IconQuality;
		public LJUILabel LabelName;
		public LJUILabel LabelVip;
		private LJUILabel rewardLabel;
		private LJUIButton backBtn;
		private LJUIButton fightBtn;


		/// <summary>
		/// Records for curAllianceBattleCharId, fetched in FillData outside the Prepare phase.
		/// </summary>
		private List<LJFightRecord> attackRecord;
		private List<LJFightRecord> defendRecord;

		/// <summary>
		/// When true, FillDropsWrapper hides every prop slot button and OnReplaceBtnClick ignores
		/// clicks; no code in this class sets it back to false.
		/// </summary>
		private bool bPropOperation = false;

		/// <summary>
		/// True once the alliance's cancel count has reached CancelDonateTimes from the alliance
		/// master tab; OnPropsReduceBtnClick then refuses with a tip.
		/// </summary>
		private bool isNotCancelDotate = false;

		/// <summary>
		/// The steps run in a fixed order: the phase decides which views survive, InitUsedUI then
		/// finds the widgets, the close button is wired, and the data queries are sent last.
		/// </summary>
		public override void IntialValues()
		{
			Transform informationRecordObj = FindChild("LJUIBattlingInfoRecord", this.cachedTransform);
			Transform informationDefendObj = FindChild("LJUIBattlingInfoDefend", this.cachedTransform);
			Transform informationFoeObj = FindChild("LJUIBattlingInfoFightFoe", this.cachedTransform);

			// In Prepare only the defend view is kept, and its sign button survives only when
			// LookMyTeamInfo is set.
			if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Prepare)
			{
				UnityEngine.Object.DestroyImmediate(informationRecordObj.gameObject);
				UnityEngine.Object.DestroyImmediate(informationFoeObj.gameObject);
				informationDefendObj.gameObject.SetActive(true);


				LJUIButton btnSign = FindWidget<LJUIButton>("LJUIButtonSignInfo");
				if (btnSign != null)
				{
					if (LJUIDataAllianceBattle.Instance.LookMyTeamInfo)
					{
						btnSign.AddMsgHandler(OnBuzhenBtnClick);
					}
					else
					{
						UnityEngine.Object.DestroyImmediate(btnSign.cachedTransform.gameObject);
					}
				}
			}
			// In Fight the defend view goes; an enemy member gets the foe view with a challenge
			// button, and an own member gets the record view. In any other state none of the three
			// views is destroyed or activated here.
			if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Fight)
			{
				UnityEngine.Object.DestroyImmediate(informationDefendObj.gameObject);
				if (!LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
				{
					UnityEngine.Object.DestroyImmediate(informationRecordObj.gameObject);
					informationFoeObj.gameObject.SetActive(true);
					fightBtn = FindWidget<LJUIButton>("LJUIButtonFightFoe");
					fightBtn.AddMsgHandler(OnChallgeBtnClick);
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(informationFoeObj.gameObject);
					informationRecordObj.gameObject.SetActive(true);
				}
			}


			// The shield image is hidden for the own team; for an enemy, FillData writes the
			// reward count into rewardLabel.
			Transform shieldImgObj = FindChild("LJUIImageShield1", this.cachedTransform);
			rewardLabel = FindWidget<LJUILabel>("LJUILabelShied1");
			if (LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
			{
				shieldImgObj.gameObject.SetActive(false);
			}
			// Widgets must exist before InitData runs, because FillData can be reached from a
			// query callback and writes to them.
			InitUsedUI();

			backBtn = FindWidget<LJUIButton>("LJUIButtonClose");
			backBtn.AddMsgHandler(OnCloseBtnClick);
			InitData();
		}
		private void InitUsedUI()
		{
			// Hero and prop slots are needed in every phase; the attack-record widgets are needed
			// only outside Prepare for the own team.
			InitialHeroTeam();

			if (LJUIDataAllianceBattle.Instance.BattleState != LJAllianceWorldStateTypeEnum.Prepare && LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
			{
				InitialHeroAttackRecord();
			}

			LabelLevel = FindWidget<LJUILabel>("LJUILabelArmyLevel1");
			IconPhoto = FindWidget<LJUIImage>("LJUIImageEquip1");
			IconQuality = FindWidget<LJUIImage>("LJUIImageEquipSide1");
			LabelName = FindWidget<LJUILabel>("LJUILabelHeroName1");
			LabelVip = FindWidget<LJUILabel>("LJUILabelAllianceVip1");
		}

		/// <summary>
		/// Binds ten hero slots by their numbered prefab names. Star j of slot i is named j +
		/// "LJUIImageEnemyStar" + i, so the third star of slot 7 is "3LJUIImageEnemyStar7". Every
		/// star starts hidden.
		/// </summary>
		private void InitialHeroTeam()
		{
			team1 = new MemberWrapper();
			team2 = new MemberWrapper();

			// Each team has exactly five slots, and MemberWrapper.FillData relies on that count.
			team1.fightHeroWrapperList = new LJFightHeroWrapper[5];
			team2.fightHeroWrapperList = new LJFightHeroWrapper[5];
			for (int i = 1; i <= 5; i++)
			{
				LJFightHeroWrapper fightHeroWrapper = new LJFightHeroWrapper();
				fightHeroWrapper.Go = FindChild("LJUIButtonFightHero" + i).gameObject;
				fightHeroWrapper.LabelLevel = FindWidget<LJUILabel>("LJUILabelHeroLevel" + i, fightHeroWrapper.Go.transform);
				fightHeroWrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i, fightHeroWrapper.Go.transform);
				fightHeroWrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageHeroSide" + i, fightHeroWrapper.Go.transform);
				fightHeroWrapper.TableName = "LJUISmallStar" + i;
				for (int j = 1; j <= 5; j++)
				{
					string name = j + "LJUIImageEnemyStar" + i;
					fightHeroWrapper.IconStar[j - 1] = FindWidget<LJUIImage>(name, fightHeroWrapper.Go.transform);
					fightHeroWrapper.IconStar[j - 1].SetVisible(false);
				}
				team1.fightHeroWrapperList[i - 1] = fightHeroWrapper;
			}

			// Slots 6 to 10 land at team2 indices 0 to 4 through i - 6.
			for (int i = 6; i <= 10; i++)
			{
				LJFightHeroWrapper fightHeroWrapper = new LJFightHeroWrapper();
				fightHeroWrapper.Go = FindChild("LJUIButtonFightHero" + i).gameObject;
				fightHeroWrapper.LabelLevel = FindWidget<LJUILabel>("LJUILabelHeroLevel" + i, fightHeroWrapper.Go.transform);
				fightHeroWrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i, fightHeroWrapper.Go.transform);
				fightHeroWrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageHeroSide" + i, fightHeroWrapper.Go.transform);

				fightHeroWrapper.TableName = "LJUISmallStar" + i;
				for (int j = 1; j <= 5; j++)
				{
					string name = j + "LJUIImageEnemyStar" + i;
					fightHeroWrapper.IconStar[j - 1] = FindWidget<LJUIImage>(name, fightHeroWrapper.Go.transform);
					fightHeroWrapper.IconStar[j - 1].SetVisible(false);
				}
				team2.fightHeroWrapperList[i - 6] = fightHeroWrapper;
			}

			// Props wrappers must exist before FindPropsWidget fills them.
			team1.prop1 = new LJPropsWrapper();
			team1.prop2 = new LJPropsWrapper();
			team2.prop1 = new LJPropsWrapper();
			team2.prop2 = new LJPropsWrapper();

			Transform phyProp1Transform = FindChild("LJUIButtonProp1");
			// The last argument is the slot number (1 to 4) carried by every button of the slot
			// and decoded by the click handlers.
			FindPropsWidget(FindWidget<LJUIButton>("1LJUIButtonProp1", this.cachedTransform, true), team1.prop1, 1);
			FindPropsWidget(FindWidget<LJUIButton>("2LJUIButtonProp2", this.cachedTransform, true), team1.prop2, 2);
			FindPropsWidget(FindWidget<LJUIButton>("5LJUIButtonProp1", this.cachedTransform, true), team2.prop1, 3);
			FindPropsWidget(FindWidget<LJUIButton>("6LJUIButtonProp2", this.cachedTransform, true), team2.prop2, 4);

			team1.LabelPower = FindWidget<LJUILabel>("LJUILabelNature1");
			team2.LabelPower = FindWidget<LJUILabel>("LJUILabelNature2");
		}

		/// <summary>
		/// Wires one prop slot. The slot button and its replace child both go to OnReplaceBtnClick,
		/// reduce goes to OnPropsReduceBtnClick, and add goes to OnPropsChangeBtnClick. All four
		/// carry the slot number as a string.
		/// </summary>
		private void FindPropsWidget(LJUIButton transform, LJPropsWrapper wrapper, int userData)
		{
			transform.userData = userData.ToString();
			transform.AddMsgHandler(OnReplaceBtnClick);
			LJUIButton btn = FindWidget<LJUIButton>("LJUIButtonReduce1", transform.cachedTransform);
			wrapper.GoReduceBtn = btn.cachedTransform.gameObject;
			btn.userData = userData.ToString();
			btn.AddMsgHandler(OnPropsReduceBtnClick);
			btn = FindWidget<LJUIButton>("LJUIButtonAdd1", transform.cachedTransform);
			wrapper.GoAddBtn = btn.cachedTransform.gameObject;
			btn.userData = userData.ToString();
			btn.AddMsgHandler(OnPropsChangeBtnClick);
			btn = FindWidget<LJUIButton>("LJUIButtonReplace1", transform.cachedTransform);
			wrapper.GoReplaceBtn = btn.cachedTransform.gameObject;
			btn.userData = userData.ToString();
			btn.AddMsgHandler(OnReplaceBtnClick);
			wrapper.ImgIcon = FindWidget<LJUIImage>("LJUIImageCircle1", transform.cachedTransform);
			wrapper.ImgSide = FindWidget<LJUIImage>("LJUIImageFrame1", transform.cachedTransform);
			// The add sprite and the fade tween on the add button are what LJPropsWrapper.FillData
			// toggles for an empty slot.
			wrapper.sprPropsAdd = FindChild("LJUIImageAdd1", transform.cachedTransform).gameObject.GetComponent<UISprite>();
			wrapper.tweenPropsAdd = wrapper.GoAddBtn.GetComponent<TweenAlpha>();
		}



		/// <summary>
		/// 联盟战战斗记录
		/// </summary>
		private void InitialHeroAttackRecord()
		{
			// Two attack slots, each with a name label, a playback button and two stars: round1 is
			// the member's first attack and round2 the second.
			attackName1 = FindWidget<LJUILabel>("LJUILabelFoeName1");
			attackName2 = FindWidget<LJUILabel>("LJUILabelFoeName2");
			playBackBtn1 = FindWidget<LJUIButton>("LJUIButtonRank1");
			playBackBtn2 = FindWidget<LJUIButton>("LJUIButtonRank2");
			round1star1 = FindWidget<LJUIImage>("LJUIImageEnemyStar1");
			round1star2 = FindWidget<LJUIImage>("LJUIImageEnemyStar2");
			round2star1 = FindWidget<LJUIImage>("LJUIImageEnemyStarFoe1");
			round2star2 = FindWidget<LJUIImage>("LJUIImageEnemyStarFoe2");

		}

		/// <summary>
		/// Sends five queries, all answered through OnDataQuery, and registers OnDataChange. The
		/// player query asks for base data and the bag; the bag is later counted by SetPropValue.
		/// </summary>
		public void InitData()
		{
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				   new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
					   new LJDtQueryParam[] {
					   	new LJDtPlayer.QPBase(),
					   	new LJDtPlayerMe.QPBag(),
					}));


			// Outside Prepare, the member's records are requested with Refresh set; in Prepare
			// only general battle info is queried.
			if (LJUIDataAllianceBattle.Instance.BattleState != LJAllianceWorldStateTypeEnum.Prepare)
			{
				//请求战斗记录
				LJDtAllianceBattle.QPAllianceBattlePlayerRecord queryParam = new LJDtAllianceBattle.QPAllianceBattlePlayerRecord();
				queryParam.CharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
				queryParam.Refresh = true;

				LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, new LJDtQueryParam[] { queryParam }));
			}
			else
			{
				LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, new LJDtQueryParam[] { new LJDtAllianceBattle.QPAllianceBattleInfo() }));
			}

			// Paired with the removal in Destroy and SwitchBack, so the handler is attached only
			// while the panel is live and on top.
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
					new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));

			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery,
				new LJDtQueryParam[] { 
					new LJData.QPAll() 
				}));

			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgNumber, OnDataQuery,
				new LJDtQueryParam[] { 
					new LJData.QPAll() 
				}));

			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery,
				new LJDtQueryParam[] {
					new LJDtAlliance.QPAllianceAfter()
				}));
		}
		/// <summary>
		/// While the scale animation is unfinished, nothing is released: the method sets
		/// delayDestroy and returns with everything still in place.
		/// </summary>
		public override void Destroy()
		{
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			if (LJUIDataAllianceBattle.Instance.fromAllianceBattle)
			{
				LJUIDataAllianceBattle.Instance.fromAllianceBattle = false;
			}

			LJGame.Instance.SendMessage(this, MsgTarget.Data,
					new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));

			// Resets the shared selection state that the prop handlers set, so it does not carry
			// over after the panel closes.
			LJUIDataAlliancePropSelect.Instance.PrepChoosePropQuality = 0;
			LJUIDataProps.Instance.allianceBattleDotate = false;
			attackName2 = null;
			attackName1 = null;
			_dtPlayerMe = null;
			_allianceBattle = null;
			_playerInfo = null;
			round1star1 = null;
			round1star2 = null;
			round2star1 = null;
			round2star2 = null;
			playBackBtn1 = null;
			playBackBtn2 = null;
			LabelLevel = null;
			IconPhoto = null;
			IconQuality = null;
			LabelName = null;
			LabelVip = null;
			backBtn = null;
			// Record lists are emptied before their references are dropped.
			if (defendRecord != null && defendRecord.Count != 0)
			{
				defendRecord.Clear();
			}
			defendRecord = null;
			if (attackRecord != null && attackRecord.Count != 0)
			{
				attackRecord.Clear();
			}
			attackRecord = null;
			// Each record wrapper destroys its own widgets before the list is dropped.
			if (recordWrapper != null && recordWrapper.Count != 0)
			{
				foreach (LJFightRecordWrapper wrapper in recordWrapper)
				{
					wrapper.Release();
				}
				recordWrapper.Clear();
			}
			recordWrapper = null;
			// Team wrappers release their hero slots; base.Destroy runs last, after every
			// reference here has been cleared.
			if (team1 != null)
			{
				team1.Release();
				team1 = null;
			}
			if (team2 != null)
			{
				team2.Release();
				team2 = null;
			}
			base.Destroy();
		}

		/// <summary>
		/// Stores each reply by its runtime type. Once all five fields are set, every further
		/// reply, such as a refreshed battle record, runs FillData again.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtHeroCfg)
			{
				heroCfg = data as LJDtHeroCfg;
			}
			if (data is LJDtPlayerMe)
			{
				_dtPlayerMe = data as LJDtPlayerMe;
			}

			if (data is LJDtAllianceBattle)
			{
				_allianceBattle = data as LJDtAllianceBattle;
			}

			if (data is LJDtAlliance)
			{
				_dtalliance = data as LJDtAlliance;
			}
			if (data is LJDtPNumberSettingCfg)
			{
				_numberCfg = data as LJDtPNumberSettingCfg;
			}
			if (_dtPlayerMe != null && heroCfg != null && _allianceBattle != null && _dtalliance != null && _numberCfg != null)
			{
				FillData();
			}
		}


		/// <summary>
		/// A replay reply stores the random seed and fight infos, hides the two battle panels and
		/// starts an auto-replay fight. A donate reply increments the local cancel count,
		/// recomputes isNotCancelDotate and redraws the prop slots; the increment happens for every
		/// donate reply received.
		/// </summary>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			if (data is LJDtAllianceBattle)
			{
				for (int index = 0; index < changeParams.Count; index++)
				{
					LJDtOperationParam param = changeParams[index];
					if (param is LJDtAllianceBattle.OPAllianceBattleFightReplayRes)
					{
						LJDtAllianceBattle.OPAllianceBattleFightReplayRes paramAA = param as LJDtAllianceBattle.OPAllianceBattleFightReplayRes;
						LJUIDataAllianceBattle.Instance.CharRank = paramAA.FightReplay.RandomSeed;
						LJUIDataAllianceBattle.Instance.SetAllianceBattleReplyData(paramAA.FightReplay.FightInfos);

						LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleMain);
						LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattlingInfo);

						LJUIHelperFight.Instance.GoToFight(LJFightType.AllianceWorldAutoReplayFight, string.Empty);
					}
					else if (param is LJDtAllianceBattle.OPAllianceBattleDonateItemRes)
					{
						_dtalliance.cancelDotateTime++;
						if (_dtalliance.cancelDotateTime >= LJUIUtils.Instance.GetAllianceMasterTab().CancelDonateTimes)
						{
							isNotCancelDotate = true;
						}
						else
						{
							isNotCancelDotate = false;
						}
						FillPropInfos();
					}
				}
			}
		}

		/// <summary>
		/// Fills the reward label for enemies, resolves the member's player info, then the props,
		/// lineups, header and, outside Prepare, the records.
		/// </summary>
		private void FillData()
		{
			if (!LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
			{
				// The tab id is teamIndex + 1, so teamIndex 2 reads tab 3. A People value missing
				// from FighterNum leaves num at 0 through TryGetValue.
				int index = LJUIDataAllianceBattle.Instance.teamIndex;
				var tab = _numberCfg.GetTab(index + 1) as LJDtPNumberSettingTab;
				int num = 0;
				tab.FighterNum.TryGetValue(LJUIDataAllianceBattle.Instance.People, out num);
				rewardLabel.SetText(num.ToString());
			}

			// Uses the same rule as in OnDataChange: once the cancel count reaches
			// CancelDonateTimes, reducing is blocked.
			if (_dtalliance.cancelDotateTime >= LJUIUtils.Instance.GetAllianceMasterTab().CancelDonateTimes)
			{
				isNotCancelDotate = true;
			}
			else
			{
				isNotCancelDotate = false;
			}
			string attackCharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
			// Own members are looked up in PlayerHeroInfo and enemies in
			// EnemyPlayerPlayerHeroInfo. A missing id returns early and leaves the slots and
			// lineups as they were.
			if (LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
			{
				if (!_allianceBattle.PlayerHeroInfo.TryGetValue(attackCharId, out _playerInfo))
				{
					return;
				}
			}
			else
			{
				if (!_allianceBattle.EnemyPlayerPlayerHeroInfo.TryGetValue(attackCharId, out _playerInfo))
				{
					return;
				}
			}
			FillPropInfos();


			team1.ClearData();
			team2.ClearData();
			string lineUpHeroes = null;
			// The first lineup string feeds team1 and the header, and the second string feeds
			// team2.
			if (_playerInfo.WarCharInfos.Count >= 1)
			{
				lineUpHeroes = _playerInfo.WarCharInfos[0];
				team1.FillData(this, heroCfg, _playerInfo.WarCharInfos[0]);
			}
			if (_playerInfo.WarCharInfos.Count > 1)
			{
				team2.FillData(this, heroCfg, _playerInfo.WarCharInfos[1]);
			}



			LJParsePlayer ljPlayer = LJParsePlayerTools.ParsePlayer(lineUpHeroes);
			// The name is prefixed with the one-based team position, so teamIndex 0 and name X
			// show "1.X".
			LabelName.SetText((LJUIDataAllianceBattle.Instance.teamIndex + 1) + "." + _playerInfo.CharName);
			LabelLevel.SetText(ljPlayer.Player.Level.ToString());
			IconPhoto.SetIcon(ljPlayer.Player.Icon);
			LabelVip.SetText(ljPlayer.Player.VipRank.ToString());
			// A VIP rank of 0 hides the whole VIP badge through the label's parent.
			if (ljPlayer.Player.VipRank == 0)
			{
				LabelVip.cachedTransform.parent.gameObject.SetActive(false);
			}

			if (LJUIDataAllianceBattle.Instance.BattleState != LJAllianceWorldStateTypeEnum.Prepare)
			{
				//战斗记录
				if (LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
				{
					// Attack records are shown only for the own team; defend records are shown for
					// any member outside Prepare.
					attackRecord = _allianceBattle.GetAttackRecord(LJUIDataAllianceBattle.Instance.curAllianceBattleCharId);
					FillAttackRecord();
				}

				defendRecord = _allianceBattle.GetDefendRecord(LJUIDataAllianceBattle.Instance.curAllianceBattleCharId);
				FillDefendRecord();
			}
		}

		/// <summary>
		/// Items keys "0" to "3" map to slots 1 to 4. Each slot's item id goes into the shared
		/// LJUIDataProps state, with 0 for an empty slot. When Items is null, the previous ids in
		/// LJUIDataProps are left unchanged.
		/// </summary>
		private void FillPropInfos()
		{
			if (_playerInfo.Items != null)
			{
				_playerInfo.Items.TryGetValue("0", out team1.item1);
				_playerInfo.Items.TryGetValue("1", out team1.item2);
				_playerInfo.Items.TryGetValue("2", out team2.item1);
				_playerInfo.Items.TryGetValue("3", out team2.item2);

				if (team1.item1 != null)
				{
					LJUIDataProps.Instance.CurSelectProp1ItemId = team1.item1.ItemId;
				}
				else
				{
					LJUIDataProps.Instance.CurSelectProp1ItemId = 0;
				}
				if (team1.item2 != null)
				{
					LJUIDataProps.Instance.CurSelectProp2ItemId = team1.item2.ItemId;
				}
				else
				{
					LJUIDataProps.Instance.CurSelectProp2ItemId = 0;
				}


				if (team2.item1 != null)
				{
					LJUIDataProps.Instance.CurSelectProp3ItemId = team2.item1.ItemId;
				}
				else
				{
					LJUIDataProps.Instance.CurSelectProp3ItemId = 0;
				}

				if (team2.item2 != null)
				{
					LJUIDataProps.Instance.CurSelectProp4ItemId = team2.item2.ItemId;
				}
				else
				{
					LJUIDataProps.Instance.CurSelectProp4ItemId = 0;
				}

			}


			FillDropsWrapper();
		}

		/// <summary>
		/// Editing is locked when LookMyTeamInfo is set, in Fight, or for an enemy member;
		/// otherwise bPropOperation keeps whatever value it already had.
		/// </summary>
		private void FillDropsWrapper()
		{
			if (LJUIDataAllianceBattle.Instance.LookMyTeamInfo || LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Fight)
			{
				bPropOperation = true;
			}
			else if (!LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam)
			{
				bPropOperation = true;
			}

			bool prop1 = false;
			bool prop2 = false;
			SetPropValue(out prop1, out prop2);
			// The last argument is true only when the donated item came from the current player;
			// FillData then offers reduce instead of replace.
			team1.prop1.FillData(LJUIDataProps.Instance.CurSelectProp1ItemId, bPropOperation, prop1, (team1.item1 != null && team1.item1.CharId == _dtPlayerMe.CharId));
			team1.prop2.FillData(LJUIDataProps.Instance.CurSelectProp2ItemId, bPropOperation, prop2, (team1.item2 != null && team1.item2.CharId == _dtPlayerMe.CharId));

			bool prop3 = false;
			bool prop4 = false;
			SetPropOtherValue(out prop3, out prop4);
			team2.prop1.FillData(LJUIDataProps.Instance.CurSelectProp3ItemId, bPropOperation, prop3, (team2.item1 != null && team2.item1.CharId == _dtPlayerMe.CharId));
			team2.prop2.FillData(LJUIDataProps.Instance.CurSelectProp4ItemId, bPropOperation, prop4, (team2.item2 != null && team2.item2.CharId == _dtPlayerMe.CharId));
		}

		/// <summary>
		/// Hides all stars and playback buttons and shows the "none" texts first, so an empty or
		/// null record list leaves a clean default.
		/// </summary>
		private void FillAttackRecord()
		{
			round1star1.SetVisible(false);
			round1star2.SetVisible(false);
			round2star1.SetVisible(false);
			round2star2.SetVisible(false);
			UIUtils.SetActive(playBackBtn1.cachedTransform.gameObject, false);
			UIUtils.SetActive(playBackBtn2.cachedTransform.gameObject, false);

			attackName1.SetTextByKeyWord("AllianceWorldFirstAttackNone");
			attackName2.SetTextByKeyWord("AllianceWorldSecondAttackNone");
			if (attackRecord == null || attackRecord.Count == 0)
			{
				return;
			}



			// The first record fills slot 1, and slot 2 is filled only when there are exactly two
			// records.
			LJFightRecord record = attackRecord[0];

			if (attackName1 != null)
			{
				if (record.DefenderRank != 0)
				{
					attackName1.SetTextByKeyWord("AllianceWorldFirstAttack", record.DefenderRank + "." + record.DefenderName);
				}
				else
				{
					attackName1.SetTextByKeyWord("AllianceWorldFirstAttack", record.DefenderName);
				}
			}

			// Star 1 shows one star and Star 2 shows both; 0 shows none.
			if (record.Star >= 1) { round1star1.SetVisible(true); }
			if (record.Star == 2) { round1star2.SetVisible(true); }
			UIUtils.SetActive(playBackBtn1.cachedTransform.gameObject, true);
			// The record id kept in userData is what onRecordBtnClick sends as the replay id.
			playBackBtn1.userData = record.Id;
			playBackBtn1.AddMsgHandler(onRecordBtnClick);

			if (attackRecord.Count == 2)
			{
				record = attackRecord[1];
				if (attackName2 != null)
				{
					if (record.DefenderRank != 0)
					{
						attackName2.SetTextByKeyWord("AllianceWorldSecondAttack", record.DefenderRank + "." + record.DefenderName);
					}
					else
					{
						attackName2.SetTextByKeyWord("AllianceWorldSecondAttack", record.DefenderName);
					}
				}

				if (record.Star >= 1) { round2star1.SetVisible(true); }
				if (record.Star == 2) { round2star2.SetVisible(true); }
				UIUtils.SetActive(playBackBtn2.cachedTransform.gameObject, true);
				playBackBtn2.userData = record.Id;
				playBackBtn2.AddMsgHandler(onRecordBtnClick);
			}
		}

		/// <summary>
		/// Rebuilds the defend list from scratch. The records are sorted in place by
		/// CenterAttackTime, newest first, using pairwise swaps: times 5, 9, 7 become 9, 7, 5.
		/// </summary>
		private void FillDefendRecord()
		{
			_scrollMember = FindWidget<LJUIScrollist>("ScrollPanel");
			_scrollMember.ClearItem();
			recordWrapper.Clear();

			if (defendRecord == null)
			{
				return;
			}
			int count = defendRecord.Count;
			for (int i = 0; i < count; i++)
			{
				for (int j = i; j < count; j++)
				{
					if (defendRecord[i].CenterAttackTime < defendRecord[j].CenterAttackTime)
					{
						LJFightRecord temp = defendRecord[i];
						defendRecord[i] = defendRecord[j];
						defendRecord[j] = temp;
					}
				}
			}

			// All wrappers are created and bound before any is filled, so recordWrapper[i] matches
			// scroll item i and sorted record i.
			if (count > 0)
			{
				_scrollMember.CreateItems(count, UITabName);
				for (int i = 0; i < count; i++)
				{
					string tabName = UITabName + i;
					var wrapper = new LJFightRecordWrapper();
					wrapper.Go = FindChild(tabName).gameObject;
					wrapper.attackTime = _scrollMember.FindWidget<LJUILabel>(tabName, "LJUILabelFightRecordTime");
					wrapper.attackName = _scrollMember.FindWidget<LJUILabel>(tabName, "LJUILabelFightRecordName");
					wrapper.star1 = _scrollMember.FindWidget<LJUIImage>(tabName, "LJUIImageEnemyStarFight2");
					wrapper.star2 = _scrollMember.FindWidget<LJUIImage>(tabName, "LJUIImageEnemyStarFight1");
					wrapper.playBtn = _scrollMember.FindWidget<LJUIButton>(tabName, "LJUIButtonRankPlayback");
					wrapper.playBtn.AddMsgHandler(onRecordBtnClick);
					recordWrapper.Add(wrapper);
				}
				for (int i = 0; i < count; i++)
				{
					LJFightRecord record = defendRecord[i];
					recordWrapper[i].FillData(record.AttackTime, record.CharRank, record.CharName, record.Star);
					// As for attack records, the playback button carries the record id for
					// onRecordBtnClick.
					recordWrapper[i].playBtn.userData = record.Id;
				}
				_scrollMember.RefreshLayout();
			}
		}
		/// <summary>
		/// Parses the current player's own lineup at teamNum from PlayerHeroInfo and appends each
		/// hero's id to heroIds. It adds nothing when that lineup index does not exist.
		/// </summary>
		private void ConvertRecordHero(List<int> heroIds, int teamNum)
		{
			List<string> lineUpHeroes = _allianceBattle.PlayerHeroInfo[_dtPlayerMe.CharId].WarCharInfos;
			if (lineUpHeroes != null && lineUpHeroes.Count > teamNum)
			{
				string lineUpHero = lineUpHeroes[teamNum];
				LJParsePlayer lineupPlayer = LJParsePlayerTools.ParsePlayer(lineUpHero);
				Dictionary<int, LJGameLivingAbstarct> dicLivingObject = LJStringConvertPlayer.Deserialize(lineupPlayer);
				for (int i = 0; i < lineupPlayer.Heroes.Count; i++)
				{
					LJPDtHero dtMyHero = LJParsePlayerTools.ParsePlayerToDtHero(lineupPlayer, i, dicLivingObject);
					heroIds.Add(Convert.ToInt16(dtMyHero.Id));
				}
			}
		}
		/// <summary>
		/// Flags defend-setting mode when the battle is in Prepare. If either defend team is empty,
		/// both are rebuilt from the player's two lineups, and then the adjust panel opens in place
		/// of this one.
		/// </summary>
		private void OnBuzhenBtnClick(object obj)
		{
			LJUIDataAllianceBattle.Instance.IsSetingAllianceWorldDefendMode = _allianceBattle.BattleState == LJAllianceWorldStateTypeEnum.Prepare;
			if (_allianceBattle.DefendTeam0.Count == 0 || _allianceBattle.DefendTeam1.Count == 0)
			{
				_allianceBattle.DefendTeam0.Clear();
				_allianceBattle.DefendTeam1.Clear();
				ConvertRecordHero(_allianceBattle.DefendTeam0, 0);
				ConvertRecordHero(_allianceBattle.DefendTeam1, 1);
			}

			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattlingInfo);
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaAdjust, true);
		}

		private void OnCloseBtnClick(object obj)
		{
			SendMessage(CloseBtnClickEvent);
		}



		/// <summary>
		/// Ignores buttons without a record id. Otherwise it sets the fight stage to 1 and sends a
		/// replay request, whose reply arrives in OnDataChange as OPAllianceBattleFightReplayRes.
		/// </summary>
		private void onRecordBtnClick(object obj)
		{
			var btn = (LJUIButton)obj;
			string index = btn.userData;
			if (string.IsNullOrEmpty(index))
			{
				return;
			}
			LJUIHelperFight.Instance.AllianceFightStageNum = 1;
			LJDtAllianceBattle.OPAllianceBattleFightReplay opAwakeHero = new LJDtAllianceBattle.OPAllianceBattleFightReplay();
			opAwakeHero.Id = index;
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle,
					new LJDtOperationParam[] { 
						opAwakeHero	
					}));
		}
		/// <summary>
		/// Refuses when the target is already fighting, or when FighTime has reached 2, in which
		/// case it shows 0 remaining fights.
		/// </summary>
		private void OnChallgeBtnClick(object obj)
		{
			if (_playerInfo.StateInfo.IsFighting)
			{
				LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("Fighting"));
				return;
			}


			if (LJUIDataAllianceBattle.Instance.FighTime >= 2)
			{
				LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("SurplusFightTimes") + "0");
				return;
			}

			SendMessage(AttackBtnEvent);
		}
		/// <summary>
		/// Re-registers the change handler and refreshes the prop slots to pick up choices made in
		/// prop-select panels. This relies on FillData having set _playerInfo.
		/// </summary>
		public override void SwitchTop()
		{
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
							new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));

			LJUIDataAlliancePropSelect.Instance.PrepChoosePropQuality = 0;
			FillPropInfos();
			base.SwitchTop();
		}

		/// <summary>
		/// The handler is removed while another panel is on top and restored by SwitchTop.
		/// </summary>
		public override void SwitchBack()
		{
			LJGame.Instance.SendMessage(this, MsgTarget.Data,
					new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
			base.SwitchBack();
		}

		/// <summary>
		/// An empty slot falls through to the add flow. A filled slot records the slot index and
		/// team (slots 1 to 2 map to team 1, slots 3 to 4 to team 2, so slot 3 gives team 2), then
		/// opens the prop-select panel filtered by the item's quality; a quality of 0 stops before
		/// the panel opens.
		/// </summary>
		private void OnReplaceBtnClick(object obj)
		{
			if (bPropOperation)
			{
				return;
			}

			LJUIButton btn = obj as LJUIButton;
			int userData = Convert.ToInt16(btn.userData);
			int itemId = 0;
			int quality = 0;
			switch (userData)
			{
				case 1:
					if (team1.item1 == null)
					{
						OnPropsChangeBtnClick(obj);
						return;
					}
					itemId = team1.item1.ItemId;
					break;
				case 2:
					if (team1.item2 == null)
					{
						OnPropsChangeBtnClick(obj);
						return;
					}
					itemId = team1.item2.ItemId;
					break;
				case 3:
					if (team2.item1 == null)
					{
						OnPropsChangeBtnClick(obj);
						return;
					}
					itemId = team2.item1.ItemId;
					break;
				case 4:
					if (team2.item2 == null)
					{
						OnPropsChangeBtnClick(obj);
						return;
					}
					itemId = team2.item2.ItemId;
					break;
			}
			LJDtPItemTab equipTab = LJUIUtils.Instance.GetItemTab(itemId);
			quality = equipTab.Quality;

			LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex = userData;
			LJUIDataAlliancePropSelect.Instance.AllianceWorldTeamIndex = userData <= 2 ? 1 : 2;
			if (quality == 0)
			{
				return;
			}

			LJUIDataAlliancePropSelect.Instance.PrepChoosePropQuality = quality;

			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAlliancePropSelect, true, true);
		}

		/// <summary>
		/// Marks that prop selection started from the alliance battle; Destroy clears both flags.
		/// Quality 0 means the selection panel is not filtered by quality.
		/// </summary>
		private void OnPropsChangeBtnClick(object obj)
		{
			LJUIDataAllianceBattle.Instance.fromAllianceBattle = true;
			LJUIDataProps.Instance.allianceBattleDotate = true;
			LJUIButton btn = obj as LJUIButton;
			int userData = Convert.ToInt16(btn.userData);
			LJUIDataAlliancePropSelect.Instance.AllianceWorldTeamIndex = userData <= 2 ? 1 : 2;
			LJUIDataAlliancePropSelect.Instance.PrepChoosePropIndex = userData;
			LJUIDataAlliancePropSelect.Instance.PrepChoosePropQuality = 0;
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPropsSelect, true, true);
		}

		/// <summary>
		/// Refuses when the cancel limit is reached, checked both through the cached flag and the
		/// live count. Otherwise it sends a donate with ItemId -1 at Pos slot - 1, so slot 1 maps
		/// to position 0, which matches Items key "0".
		/// </summary>
		private void OnPropsReduceBtnClick(object obj)
		{
			if (isNotCancelDotate)
			{
				LJUIUtils.Instance.ShowTipInfo(string.Format(LJUIUtils.Instance.GetString("CancelOverLimit"), LJUIUtils.Instance.GetAllianceMasterTab().CancelDonateTimes));
				return;
			}

			LJUIButton btn = obj as LJUIButton;
			int userData = Convert.ToInt16(btn.userData);
			if (_dtalliance.cancelDotateTime >= LJUIUtils.Instance.GetAllianceMasterTab().CancelDonateTimes)
			{
				LJUIUtils.Instance.ShowTipInfo(string.Format(LJUIUtils.Instance.GetString("CancelOverLimit"), LJUIUtils.Instance.GetAllianceMasterTab().CancelDonateTimes.ToString()));
			}
			else
			{
				LJDtAllianceBattle.OPAllianceBattleDonateItem opMsg = new LJDtAllianceBattle.OPAllianceBattleDonateItem();
				opMsg.CharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
				opMsg.ItemId = -1;
				opMsg.Pos = userData - 1;
				LJGame.Instance.SendMessage(this, MsgTarget.Data,
				new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle,
					new LJDtOperationParam[] { 
						opMsg	
					}));
			}
		}

		/// <summary>
		/// Counts BattleItem entries in the bag. With none, both slots are false; with two or more,
		/// both are true. With exactly one, a filled slot 1 turns off slot 2 and the reverse, so
		/// one item and slot 1 filled gives true and false, and both slots filled gives false for
		/// both.
		/// </summary>
		public void SetPropValue(out bool Prop1, out bool Prop2)
		{
			Prop1 = false;
			Prop2 = false;
			int allNum = 0;
			for (int i = 0; i < _dtPlayerMe.BagItems.Count; i++)
			{
				LJDtBagItem item = _dtPlayerMe.BagItems[i];
				if (item.ResType == LJItemTypeEnum.BattleItem)
				{
					allNum++;
				}
			}
			if (allNum >= 1)
			{
				Prop1 = true;
				Prop2 = true;

				if (allNum == 1)
				{
					if (LJUIDataProps.Instance.CurSelectProp1ItemId != 0)
						Prop2 = false;
					if (LJUIDataProps.Instance.CurSelectProp2ItemId != 0)
						Prop1 = false;
				}
			}
		}
		/// <summary>
		/// Applies the same rule as SetPropValue to slots 3 and 4, using the shared item ids for
		/// those slots.
		/// </summary>
		public void SetPropOtherValue(out bool Prop3, out bool Prop4)
		{
			Prop3 = false;
			Prop4 = false;
			int allNum = 0;
			for (int i = 0; i < _dtPlayerMe.BagItems.Count; i++)
			{
				LJDtBagItem item = _dtPlayerMe.BagItems[i];
				if (item.ResType == LJItemTypeEnum.BattleItem)
				{
					allNum++;
				}
			}
			if (allNum >= 1)
			{
				Prop3 = true;
				Prop4 = true;
				if (allNum == 1)
				{
					if (LJUIDataProps.Instance.CurSelectProp3ItemId != 0)
						Prop4 = false;
					if (LJUIDataProps.Instance.CurSelectProp4ItemId != 0)
						Prop3 = false;
				}
			}
		}



		/// <summary>
		/// Widgets of one prop slot; which of the add, reduce and replace buttons is visible
		/// follows the slot's item and the lock flag.
		/// </summary>
		public class LJPropsWrapper
		{
			public GameObject GoReduceBtn;
			public GameObject GoAddBtn;
			public LJUIImage ImgIcon;
			public LJUIImage ImgSide;
			public UISprite sprPropsAdd;
			public TweenAlpha tweenPropsAdd;

			public GameObject GoReplaceBtn;
			/// <summary>
			/// An itemId of 0 shows the quality-0 frame and only the add button. A known item shows
			/// its icon and a quality frame, plus reduce when cancelDotate is set or replace
			/// otherwise. An unknown item id changes nothing in that branch.
			/// </summary>
			public void FillData(int itemId, bool hideBtn, bool bProp = false, bool cancelDotate = false)
			{
				if (itemId == 0)
				{
					string iconTexture = LJUIUtils.Instance.GetFightDropsCircleName(0);
					ImgSide.SetSpriteByName(iconTexture);
					ImgIcon.Visible = false;
					NGUITools.SetActive(GoReduceBtn, false);
					NGUITools.SetActive(GoAddBtn, true);
					NGUITools.SetActive(GoReplaceBtn, false);
					if (!bProp)
					{
						tweenPropsAdd.enabled = false;
						sprPropsAdd.alpha = 1;
					}
					else
					{
						tweenPropsAdd.enabled = true;
					}

					tweenPropsAdd.enabled = false;
					sprPropsAdd.alpha = 1;

				}
				else
				{
					var itemTab = LJUIUtils.Instance.GetItemTab(itemId);
					if (itemTab != null)
					{
						int resId = itemTab.IconResId;
						int quality = itemTab.Quality;
						string resName = LJUIUtils.Instance.GetFightDropsCircleName(quality);
						ImgSide.SetSpriteByName(resName);
						ImgIcon.SetMaskIcon(resId, 159503);
						ImgIcon.Visible = true;
						NGUITools.SetActive(GoAddBtn, false);

						if (cancelDotate)
						{
							NGUITools.SetActive(GoReduceBtn, true);
							NGUITools.SetActive(GoReplaceBtn, false);
						}
						else
						{
							NGUITools.SetActive(GoReduceBtn, false);
							NGUITools.SetActive(GoReplaceBtn, true);

						}
					}
				}

				// A locked slot hides all three buttons after the branches above have set them.
				if (hideBtn)
				{
					GoAddBtn.SetActive(false);
					GoReduceBtn.SetActive(false);
					NGUITools.SetActive(GoReplaceBtn, false);
				}
			}

			/// <summary>
			/// Destroys the two image widgets and drops the other references.
			/// </summary>
			public void Release()
			{
				GoReduceBtn = null;
				GoAddBtn = null;
				if (ImgIcon != null)
				{
					ImgIcon.Destroy();
					ImgIcon = null;
				}
				if (ImgSide != null)
				{
					ImgSide.Destroy();
					ImgSide = null;
				}
				sprPropsAdd = null;
				tweenPropsAdd = null;
			}
		}

		/// <summary>
		/// One hero slot; HeroId is -1 while the slot is empty.
		/// </summary>
		public class LJFightHeroWrapper
		{
			public GameObject Go;
			public LJUILabel LabelLevel;
			public LJUIImage IconPhoto;
			public LJUIImage IconQuality;
			public UITable starTab;
			public string TableName;
			public int HeroId = -1;
			public LJUIImage[] IconStar = new LJUIImage[5];
			/// <summary>
			/// Shows the first starCount stars and hides the rest, so starCount 3 shows stars 0 to
			/// 2. It then asks the panel to re-lay out the star table named TableName.
			/// </summary>
			public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount)
			{
				HeroId = heroId;
				UIUtils.SetActive(Go, true);
				if (LabelLevel != null) { LabelLevel.SetText(heroLevel.ToString()); }
				if (IconPhoto != null) { IconPhoto.SetIcon(heroIconId); }
				if (IconQuality != null) { IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality); }
				for (int j = 0; j < 5; j++)
				{
					var iconStar = IconStar[j];
					if (iconStar != null)
					{
						if (j < starCount)
						{
							iconStar.SetVisible(true);
						}
						else
						{
							iconStar.SetVisible(false);
						}
					}
				}
				panel.ResetNGUITable(TableName);
			}

			public void Clear()
			{
				HeroId = -1;
				UIUtils.SetActive(Go, false);
			}

			public void Release()
			{
				Go = null;
				LabelLevel = null;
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
				for (int i = 0; i < IconStar.Length; i++)
				{
					if (IconStar[i] != null)
					{
						IconStar[i].Destroy();
					}
					IconStar[i] = null;
				}
				IconStar = null;
			}

			public void SetVisible(bool visible)
			{
				UIUtils.SetActive(Go, visible);
			}
		}


		/// <summary>
		/// One row of the defend-record list.
		/// </summary>
		public class LJFightRecordWrapper
		{
			public GameObject Go;
			public LJUILabel attackName;
			public LJUILabel attackTime;
			public LJUIImage star1;
			public LJUIImage star2;
			public LJUIButton playBtn;

			/// <summary>
			/// The age is whole minutes from the given time to server time. Below 60 it uses the
			/// minute format; otherwise hours and remaining minutes, so 135 shows 2 and 15.
			/// </summary>
			public void FillData(DateTime time, int attackrank, string attackname, int winStar)
			{
				if (attackName != null)
				{
					if (attackrank != 0)
					{
						attackName.SetText(attackrank + "." + attackname);
					}
					else
					{
						attackName.SetText(attackname);
					}
				}

				if (attackTime != null)
				{
					int totalMinute = (int)(LJTime.ServerTime - time).TotalMinutes;
					if (totalMinute < 60)
					{
						attackTime.SetText(string.Format(LJUIUtils.Instance.GetString("afterTimeFormat1"), totalMinute));
					}
					else
					{
						attackTime.SetText(string.Format(LJUIUtils.Instance.GetString("afterTimeFormat2"), totalMinute / 60, totalMinute % 60));
					}
				}

				// Both stars are reset before winStar decides which to show: 1 shows star1, and 2
				// shows both.
				if (star2 != null && star1 != null)
				{
					star1.SetVisible(false);
					star2.SetVisible(false);
				}

				if (winStar >= 1) { star1.SetVisible(true); }
				if (winStar == 2) { star2.SetVisible(true); }
			}

			/// <summary>
			/// Destroys the button and star widgets and drops the label and object references.
			/// </summary>
			public void Release()
			{
				if (playBtn != null)
				{
					playBtn.Destroy();
					playBtn = null;
				}
				if (star1 != null)
				{
					star1.Destroy();
					star1 = null;
				}
				if (star2 != null)
				{
					star2.Destroy();
					star2 = null;
				}
				attackName = null;
				attackTime = null;
				Go = null;
			}
		}

		/// <summary>
		/// One team: five hero slots, two prop slots, the power label and the two donated items
		/// read by FillPropInfos.
		/// </summary>
		public class MemberWrapper
		{
			public GameObject Go;
			public LJUILabel LabelPower;
			public LJFightHeroWrapper[] fightHeroWrapperList;
			public LJPropsWrapper prop1;
			public LJPropsWrapper prop2;


			public LJDonateItem item1;
			public LJDonateItem item2;
			/// <summary>
			/// Hides all five slots, sets the power label from the parsed lineup, then fills slot j
			/// for each parsed hero j. Heroes missing from the hero config leave their slot hidden.
			/// </summary>
			public void FillData(LJUIPanel panel, LJDtHeroCfg heroCfg, string lineupHeroes)
			{

				for (int i = 0; i < 5; i++)
				{
					fightHeroWrapperList[i].Go.SetActive(false);
				}
				LJParsePlayer lineupPlayer = LJParsePlayerTools.ParsePlayer(lineupHeroes);
				LabelPower.SetText(lineupPlayer.Player.FighteValue.ToString());
				for (int j = 0; j < lineupPlayer.Heroes.Count; j++)
				{
					LJParseHero hero = lineupPlayer.Heroes[j];
					LJDtHeroTab heroInfo = heroCfg.GetTab(hero.Id) as LJDtHeroTab;
					if (heroInfo != null)
					{
						fightHeroWrapperList[j].FillData(panel, hero.Id, heroInfo.IconResId, (int)hero.Quality, hero.Level, (int)hero.Star);
					}
				}
			}

			public void ClearData()
			{
				UIUtils.SetActive(Go, false);
			}

			/// <summary>
			/// Releases every hero slot; the prop wrappers are not touched here.
			/// </summary>
			public void Release()
			{
				Go = null;
				for (int i = 0; i < fightHeroWrapperList.Length; i++)
				{
					fightHeroWrapperList[i].Release();
				}
				fightHeroWrapperList = null;
				LabelPower = null;
			}

		}
	}

}
