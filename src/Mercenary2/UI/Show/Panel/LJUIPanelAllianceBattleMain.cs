/*
 * Shows an alliance war screen as two side-by-side maps, one for the player's alliance and one for
 * the enemy. Each map has up to four sections of ten team slots. Show and SwitchTop send data
 * queries whose replies arrive at OnDataQuery, and once the alliance, battle and player data are
 * all held, FillData fills the top bars, the slot wrappers and a countdown. A toggle slides the
 * map container between the two maps, animated frame by frame in OnUpdate. A one-second countdown
 * timer runs in freshTime, and while any slot is fighting a ten-second timer polls for fresh
 * state; IntialValues must run first because it builds the slot wrappers every later method
 * indexes.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelAllianceBattleMain : LJUIPanel
	{
		/// <summary>
		/// Message name that Onbtnstate sends; the handler passes the same literal text.
		/// </summary>
		public const string OnClickState = "OnClickState";

		private LJDtAllianceBattle _dtAllianceBattle;

		private LJDtAlliance _alliance;

		private LJDtPlayerMe _playerMe;

		/// <summary>
		/// Horizontal slide distance, set to the screen width in InitialMapUI; the map container
		/// sits at x = -moveWidth to show the enemy map and at x = 0 to show the player map.
		/// </summary>
		private float moveWidth;

		/// <summary>
		/// Lerp parameter for the current slide, reset to 0 when a slide starts and grown by
		/// deltaTime * speed each frame, so with speed 3 a slide lasts about a third of a second.
		/// </summary>
		private float escapeTime;

		private int speed = 3;

		/// <summary>
		/// Number of visible map sections, kept in 1–4; with ten slots per section, both wrapper
		/// lists hold bgCountNum * 10 entries.
		/// </summary>
		private int bgCountNum = 4;

		private LJUIPanelAllianceBattleMain.TopInfoWrapper MyAlliance = new LJUIPanelAllianceBattleMain.TopInfoWrapper();

		private LJUIPanelAllianceBattleMain.TopInfoWrapper EnmeyAlliance = new LJUIPanelAllianceBattleMain.TopInfoWrapper();

		/// <summary>
		/// Slot wrappers for the player's side, in the same order as the server's player list, so
		/// index i shows PlayerInfos[i].
		/// </summary>
		private List<LJUIPanelAllianceBattleMain.TeamWrapper> teamWrappers = new List<LJUIPanelAllianceBattleMain.TeamWrapper>();

		private List<LJUIPanelAllianceBattleMain.TeamWrapper> teamEnemyWrappers = new List<LJUIPanelAllianceBattleMain.TeamWrapper>();

		private GameObject moveBattle;

		private UIScrollView leftScrollView;

		private UIScrollView rightScrollView;

		private LJUIToggleButton toggle;

		/// <summary>
		/// None while idle; toggle presses are refused whenever this is not None.
		/// </summary>
		private LJUIPanelAllianceBattleMain.MovingDirection currentMovingDirection;

		private LJUILabel _labelItemRemainTime;

		private LJUILabel stateLabel;

		/// <summary>
		/// Id of the one-second countdown timer, or -1 when none is running; fightTime holds the id
		/// of the ten-second poll timer the same way.
		/// </summary>
		private int timer = -1;

		/// <summary>
		/// Cleared while the panel is behind another one, so OnDataQuery drops replies that arrive
		/// in that time.
		/// </summary>
		private bool topShow = true;

		/// <summary>
		/// Seconds left on the countdown, shown and then decremented by each freshTime tick.
		/// </summary>
		private int leftTime;

		/// <summary>
		/// Set when the fight countdown ends with no slot fighting; it then blocks slot clicks and
		/// forces leftTime to 0 on later refreshes.
		/// </summary>
		private bool bBattleFinish;

		private int fightTime = -1;

		/// <summary>
		/// True when the last FillData saw a fighting slot on either side; it keeps the countdown
		/// ticking at zero instead of ending the battle.
		/// </summary>
		private bool fightRefrsh;

		public LJUIPanelAllianceBattleMain(int id) : base(id)
		{
		}

		public override void IntialValues()
		{
			// One map section holds 10 member slots, so the member count sets how many sections
			// are used; 25 people gives 3 sections, 5 people gives 1.
			this.bgCountNum = (LJUIDataAllianceBattle.Instance.People + 9) / 10;
			// An empty alliance gives 0 and is raised to 1; 45 people gives 5, which is cut to the
			// four sections the map has.
			this.bgCountNum = Mathf.Clamp(this.bgCountNum, 1, 4);
			// Must follow the bgCountNum calculation, because InitialMapUI uses it to hide
			// sections and to build the slot wrappers.
			this.InitialMapUI();
			// InitialTopUI, called at the end of this method, assigns all four fields of both top
			// wrappers again.
			this.MyAlliance.allianceName = base.FindWidget<LJUILabel>("LJUILabelFriendName", null, true);
			this.MyAlliance.processBar = base.FindWidget<LJUIProgressBar>("LJUIProgressHeroHp1", null, true);
			this.MyAlliance.imagePhoto = base.FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait1", null, true);
			this.MyAlliance.battleTime = base.FindWidget<LJUILabel>("LJUILabelPowerRound1", null, true);
			this.EnmeyAlliance.allianceName = base.FindWidget<LJUILabel>("LJUILabelEnemyName", null, true);
			this.EnmeyAlliance.processBar = base.FindWidget<LJUIProgressBar>("LJUIProgressHeroHp2", null, true);
			this.EnmeyAlliance.battleTime = base.FindWidget<LJUILabel>("LJUILabelPowerRound2", null, true);
			this.MyAlliance.imagePhoto = base.FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait2", null, true);
			LJUIButton historyButton = base.FindWidget<LJUIButton>("LJUIButtonHistory", null, true);
			LJUIButton signUpButton = base.FindWidget<LJUIButton>("LJUIButtonSignUp", null, true);
			LJUIButton honourShopButton = base.FindWidget<LJUIButton>("LJUIButtonHonourShop", null, true);
			LJUIButton closeButton = base.FindWidget<LJUIButton>("LJUIButtonClose", null, true);
			LJUIButton stateButton = base.FindWidget<LJUIButton>("LJUIButtonState", null, true);
			this._labelItemRemainTime = base.FindWidget<LJUILabel>("LJUILabelScene3", null, true);
			this.stateLabel = base.FindWidget<LJUILabel>("LJUILabelScene1", null, true);
			this.toggle = base.FindWidget<LJUIToggleButton>("LJUIToggleConatract", null, true);
			// Container that OnUpdate slides left or right to switch between the two maps.
			this.moveBattle = base.FindChild("MapBg", this.cachedTransform, false).gameObject;
			this.toggle.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnToggleChange));
			historyButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickHistoryBtn));
			signUpButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickSingUpBtn));
			honourShopButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.OnClickHonourShop));
			closeButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.closeBtnClick));
			stateButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.Onbtnstate));
			this.InitialTopUI();
		}

		/// <summary>
		/// Sizes both maps to the screen, hides unused sections, clones a team template into each
		/// slot and builds one TeamWrapper per slot on each side.
		/// </summary>
		private void InitialMapUI()
		{
			int screenWidth = 0;
			int screenHeight = 0;
			// The screen size comes from the root's top-left anchor: an anchor at local (-640,
			// 360) gives a width of 1280 and a height of 720. Without a UIRoot both stay 0.
			UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
			if (uiRoot != null)
			{
				Transform anchor = base.FindChild("leftTopAnchor", uiRoot.gameObject.transform, false);
				screenHeight = (int)Mathf.Abs(anchor.localPosition.y * 2f);
				screenWidth = (int)Mathf.Abs(anchor.localPosition.x * 2f);
			}
			LJUIPanel playerPanel = base.FindWidget<LJUIPanel>("ScrollPanel", null, true);
			LJUIPanel enemyPanel = base.FindWidget<LJUIPanel>("ScrollPanelEnemy", null, true);
			GameObject playerMap = base.FindChild("PlayerMap", this.cachedTransform, false).gameObject;
			GameObject enemyMap = base.FindChild("EnemyMap", this.cachedTransform, false).gameObject;
			this.leftScrollView = playerPanel.cachedTransform.gameObject.GetComponent<UIScrollView>();
			this.rightScrollView = enemyPanel.cachedTransform.gameObject.GetComponent<UIScrollView>();
			UIGrid playerGrid = playerMap.GetComponent<UIGrid>();
			UIGrid enemyGrid = enemyMap.GetComponent<UIGrid>();
			LJUIImage firstMapImage = base.FindWidget<LJUIImage>("LJUIImagePlayerMap1", null, true);
			float cellHeight = firstMapImage.GetSize().y;
			// A section is never shorter than the screen, so a single section still fills the
			// view.
			if (cellHeight < (float)screenHeight)
			{
				cellHeight = (float)screenHeight;
			}
			Transform playerManorTemplate = base.FindChild("LJUIGameManor1", this.cachedTransform, false);
			Transform enemyManorTemplate = base.FindChild("LJUIGameManor2", this.cachedTransform, false);
			// Counts down from section 4 and stops above bgCountNum; with bgCountNum 2, sections 4
			// and 3 are hidden.
			for (int i = 4; i > this.bgCountNum; i--)
			{
				Transform playerMapPart = base.FindChild("LJUIPlayerMap" + i, playerMap.transform, false);
				Transform enemyMapPart = base.FindChild("LJUIPlayerMap" + i, enemyMap.transform, false);
				if (playerMapPart != null)
				{
					playerMapPart.gameObject.SetActive(false);
				}
				if (enemyMapPart != null)
				{
					enemyMapPart.gameObject.SetActive(false);
				}
			}
			// Slot numbers run on across sections, from 1 to bgCountNum * 10, so section 2 holds
			// slots 11 to 20.
			int slotIndex = 0;
			for (int j = 1; j <= this.bgCountNum; j++)
			{
				Transform playerMapPart = base.FindChild("LJUIPlayerMap" + j, playerMap.transform, false);
				Transform enemyMapPart = base.FindChild("LJUIPlayerMap" + j, enemyMap.transform, false);
				for (int k = 0; k < 10; k++)
				{
					slotIndex++;
					// Slot children are named with two digits, so slot 7 is found as "40a_07" on
					// the player map and "40b_07" on the enemy map.
					string slotName = string.Format("{0:D2}", slotIndex);
					Transform playerSlot = base.FindChild("40a_" + slotName, playerMap.transform, false);
					Transform enemySlot = base.FindChild("40b_" + slotName, enemyMap.transform, false);
					// Slot 01 must already hold the template itself, since the lookup below finds
					// the team object in every slot by name; only slots 02 onward get a clone.
					if (slotIndex != 1)
					{
						Transform playerManor = (Transform)UnityEngine.Object.Instantiate(playerManorTemplate);
						Transform enemyManor = (Transform)UnityEngine.Object.Instantiate(enemyManorTemplate);
						// Unity appends "(Clone)" to instantiated names, so the template name is
						// restored for the lookup below to find it.
						playerManor.name = "LJUIGameManor1";
						playerManor.position = playerSlot.position;
						enemyManor.name = "LJUIGameManor2";
						enemyManor.position = enemySlot.position;
						UIUtils.AddChild(playerSlot.gameObject, playerManor.gameObject);
						UIUtils.AddChild(enemySlot.gameObject, enemyManor.gameObject);
					}
					LJUIPanelAllianceBattleMain.TeamWrapper teamWrapper = new LJUIPanelAllianceBattleMain.TeamWrapper();
					teamWrapper.GO = base.FindChild("LJUIGameManor1", playerSlot.transform, false).gameObject;
					teamWrapper.Smoke = base.FindChild("sssmock", teamWrapper.GO.transform, false);
					teamWrapper.ontStarSmoke = base.FindChild("qingsmock", teamWrapper.GO.transform, false);
					teamWrapper.nameLabel = base.FindWidget<LJUILabel>("LJUILabelPositionName1", teamWrapper.GO.transform, false);
					teamWrapper.powerLabl = base.FindWidget<LJUILabel>("LJUILabelPositionPower1", teamWrapper.GO.transform, false);
					teamWrapper.battleFlag = base.FindChild("LJUIImageAllianceFight1", teamWrapper.GO.transform, false);
					teamWrapper.star1 = base.FindWidget<LJUIImage>("LJUIImageStarNew1", teamWrapper.GO.transform, false);
					teamWrapper.star2 = base.FindWidget<LJUIImage>("LJUIImageStarNew2", teamWrapper.GO.transform, false);
					// Each slot has four item positions, and SetItem indexes these three lists by
					// position 0 to 3.
					for (int l = 0; l < 4; l++)
					{
						LJUIImage icon = base.FindWidget<LJUIImage>("LJUIImageCircle" + (l + 1), teamWrapper.GO.transform, false);
						teamWrapper.ItemIcon.Add(icon);
						LJUIImage side = base.FindWidget<LJUIImage>("LJUIImageFrame" + (l + 1), teamWrapper.GO.transform, false);
						teamWrapper.ItemSide.Add(side);
						Transform myItem = base.FindChild("LJUIDoate" + (l + 1), teamWrapper.GO.transform, false);
						teamWrapper.MyItem.Add(myItem);
					}
					LJUIButton playerButton = base.FindWidget<LJUIButton>("LJUIButtonPosition1", teamWrapper.GO.transform, false);
					if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Prepare)
					{
						teamWrapper.star1.Visible = false;
						teamWrapper.star2.Visible = false;
					}
					// The zero-based slot index is stored as text; the click handlers parse it
					// back to index the server's player lists.
					playerButton.userData = (slotIndex - 1).ToString();
					playerButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.playerTeamBtnClick));
					// Keeps the slot hidden until FillData activates it with a player.
					teamWrapper.Release();
					this.teamWrappers.Add(teamWrapper);
					LJUIPanelAllianceBattleMain.TeamWrapper enemyTeamWrapper = new LJUIPanelAllianceBattleMain.TeamWrapper();
					enemyTeamWrapper.GO = base.FindChild("LJUIGameManor2", enemySlot.transform, false).gameObject;
					enemyTeamWrapper.Smoke = base.FindChild("sssmock", enemyTeamWrapper.GO.transform, false);
					enemyTeamWrapper.ontStarSmoke = base.FindChild("qingsmock", enemyTeamWrapper.GO.transform, false);
					enemyTeamWrapper.nameLabel = base.FindWidget<LJUILabel>("LJUILabelPositionName1", enemyTeamWrapper.GO.transform, false);
					enemyTeamWrapper.powerLabl = base.FindWidget<LJUILabel>("LJUILabelPositionPower1", enemyTeamWrapper.GO.transform, false);
					enemyTeamWrapper.battleFlag = base.FindChild("LJUIImageAllianceFight1", enemyTeamWrapper.GO.transform, false);
					enemyTeamWrapper.star1 = base.FindWidget<LJUIImage>("LJUIImageStarNew1", enemyTeamWrapper.GO.transform, false);
					enemyTeamWrapper.star2 = base.FindWidget<LJUIImage>("LJUIImageStarNew2", enemyTeamWrapper.GO.transform, false);
					for (int m = 0; m < 4; m++)
					{
						LJUIImage icon = base.FindWidget<LJUIImage>("LJUIImageCircle" + (m + 1), enemyTeamWrapper.GO.transform, false);
						enemyTeamWrapper.ItemIcon.Add(icon);
						LJUIImage side = base.FindWidget<LJUIImage>("LJUIImageFrame" + (m + 1), enemyTeamWrapper.GO.transform, false);
						enemyTeamWrapper.ItemSide.Add(side);
						Transform myItem = base.FindChild("LJUIDoate" + (m + 1), enemyTeamWrapper.GO.transform, false);
						enemyTeamWrapper.MyItem.Add(myItem);
					}
					LJUIButton enemyButton = base.FindWidget<LJUIButton>("LJUIButtonPosition1", enemyTeamWrapper.GO.transform, false);
					if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Prepare)
					{
						enemyTeamWrapper.star1.Visible = false;
						enemyTeamWrapper.star2.Visible = false;
					}
					enemyButton.userData = (slotIndex - 1).ToString();
					enemyButton.AddMsgHandler(new LJUIEventWidget.MessageListener(this.enemyTeamBtnClick));
					enemyTeamWrapper.Release();
					this.teamEnemyWrappers.Add(enemyTeamWrapper);
				}
			}
			for (int n = 1; n <= this.bgCountNum; n++)
			{
				LJUIImage playerMapImage = base.FindWidget<LJUIImage>("LJUIImagePlayerMap" + n, playerMap.transform, false);
				// Each section image is the screen width plus 200 wide and one cell high.
				playerMapImage.SetSize(new Vector2((float)(screenWidth + 200), cellHeight));
				LJUIImage enemyMapImage = base.FindWidget<LJUIImage>("LJUIImagePlayerMap" + n, enemyMap.transform, false);
				enemyMapImage.SetSize(new Vector2((float)(screenWidth + 200), cellHeight));
			}
			playerGrid.cellHeight = (enemyGrid.cellHeight = cellHeight);
			playerGrid.cellWidth = (enemyGrid.cellWidth = (float)screenWidth);
			if (playerPanel != null)
			{
				playerPanel.ReClipping(screenWidth, screenHeight);
			}
			if (enemyPanel != null)
			{
				enemyPanel.ReClipping(screenWidth, screenHeight);
				// The enemy panel sits one screen width to the right of the player panel, so
				// moving the container by -moveWidth brings it into view.
				enemyPanel.cachedTransform.localPosition = new Vector3((float)screenWidth, enemyPanel.cachedTransform.localPosition.y, enemyPanel.cachedTransform.localPosition.z);
			}
			if (playerMap != null)
			{
				playerMap.transform.localPosition = new Vector3(playerMap.transform.localPosition.x, (float)(screenHeight / 2), playerMap.transform.localPosition.z);
			}
			if (enemyMap != null)
			{
				enemyMap.transform.localPosition = new Vector3(0f, (float)(screenHeight / 2), enemyMap.transform.localPosition.z);
			}
			// Slide distance equals one panel width, so a full slide swaps the visible map
			// exactly.
			this.moveWidth = (float)screenWidth;
			if (this.leftScrollView != null)
			{
				this.leftScrollView.ResetPosition();
			}
			if (this.rightScrollView != null)
			{
				this.rightScrollView.ResetPosition();
			}
		}

		/// <summary>
		/// Binds both top-bar wrappers to their labels, progress bars and portraits.
		/// </summary>
		private void InitialTopUI()
		{
			this.MyAlliance.allianceName = base.FindWidget<LJUILabel>("LJUILabelFriendName", null, true);
			this.MyAlliance.processBar = base.FindWidget<LJUIProgressBar>("LJUIProgressHeroHp1", null, true);
			this.MyAlliance.battleTime = base.FindWidget<LJUILabel>("LJUILabelPowerRound1", null, true);
			this.MyAlliance.imagePhoto = base.FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait1", null, true);
			this.EnmeyAlliance.allianceName = base.FindWidget<LJUILabel>("LJUILabelEnemyName", null, true);
			this.EnmeyAlliance.processBar = base.FindWidget<LJUIProgressBar>("LJUIProgressHeroHp2", null, true);
			this.EnmeyAlliance.battleTime = base.FindWidget<LJUILabel>("LJUILabelPowerRound2", null, true);
			this.EnmeyAlliance.imagePhoto = base.FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait2", null, true);
		}

		/// <summary>
		/// On returning to the top, replies are accepted again and fresh data is requested: player
		/// state with Refresh during the fight phase, otherwise the general battle info.
		/// </summary>
		public override void SwitchTop()
		{
			base.SwitchTop();
			this.topShow = true;
			if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Fight)
			{
				LJDtAllianceBattle.QPAllianceBattlePlayerStateInfo query = new LJDtAllianceBattle.QPAllianceBattlePlayerStateInfo();
				query.Refresh = true;
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
				{
					query
				}));
			}
			else
			{
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
				{
					new LJDtAllianceBattle.QPAllianceBattleInfo()
				}));
			}
		}

		/// <summary>
		/// Going behind another panel clears slot effects, cancels both timers and makes
		/// OnDataQuery ignore replies.
		/// </summary>
		public override void SwitchBack()
		{
			base.SwitchBack();
			this.topShow = false;
			this.HideItem();
		}

		/// <summary>
		/// Hides the main UI panel, then sends three queries: battle, player and alliance. The
		/// replies may arrive in any order, and OnDataQuery waits until all three are held before
		/// filling.
		/// </summary>
		public override bool Show(LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}
			LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMain);
			if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Fight)
			{
				LJDtAllianceBattle.QPAllianceBattlePlayerStateInfo query = new LJDtAllianceBattle.QPAllianceBattlePlayerStateInfo();
				query.Refresh = true;
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
				{
					query
				}));
			}
			else
			{
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
				{
					new LJDtAllianceBattle.QPAllianceBattleInfo()
				}));
			}
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
			{
				new LJDtPlayer.QPBase()
			}));
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
			{
				new LJDtAlliance.QPAllianceAfter()
			}));
			return true;
		}

		private void OnToggleChange(object data)
		{
			// While a slide runs, the press is undone by flipping the toggle back, so its state
			// keeps matching the visible map.
			if (this.currentMovingDirection != LJUIPanelAllianceBattleMain.MovingDirection.None)
			{
				this.toggle.SetToggleState(!this.toggle.GetToggleState());
				return;
			}
			if (!this.toggle.GetToggleState())
			{
				this.MoveToPlayer();
			}
			else
			{
				this.MoveToEnemy();
			}
		}

		/// <summary>
		/// RightMoving moves the container from -moveWidth back to 0, showing the player map.
		/// </summary>
		private void MoveToPlayer()
		{
			this.escapeTime = 0f;
			this.currentMovingDirection = LJUIPanelAllianceBattleMain.MovingDirection.RightMoving;
		}

		/// <summary>
		/// LeftMoving moves the container from 0 to -moveWidth, showing the enemy map.
		/// </summary>
		private void MoveToEnemy()
		{
			this.escapeTime = 0f;
			this.currentMovingDirection = LJUIPanelAllianceBattleMain.MovingDirection.LeftMoving;
		}

		/// <summary>
		/// Each frame lerps the container between the two fixed ends. With moveWidth 1280, 0.1 s
		/// into a left slide escapeTime is 0.3 and x is -384. Mathf.Lerp clamps t to 1, so x lands
		/// exactly on the target and the next frame's check ends the slide and resets both scroll
		/// views.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();
			if (this.currentMovingDirection == LJUIPanelAllianceBattleMain.MovingDirection.None)
			{
				return;
			}
			// A slide always starts from a fixed end rather than the current x; this works because
			// toggle presses are refused mid-slide.
			float from = 0f;
			float to = 0f;
			if (this.currentMovingDirection == LJUIPanelAllianceBattleMain.MovingDirection.LeftMoving)
			{
				if (this.moveBattle.transform.localPosition.x <= -this.moveWidth)
				{
					this.currentMovingDirection = LJUIPanelAllianceBattleMain.MovingDirection.None;
					if (this.leftScrollView != null)
					{
						this.leftScrollView.ResetPosition();
					}
					if (this.rightScrollView != null)
					{
						this.rightScrollView.ResetPosition();
					}
					return;
				}
				from = 0f;
				to = -this.moveWidth;
			}
			else
			{
				if (this.moveBattle.transform.localPosition.x >= 0f)
				{
					this.currentMovingDirection = LJUIPanelAllianceBattleMain.MovingDirection.None;
					if (this.leftScrollView != null)
					{
						this.leftScrollView.ResetPosition();
					}
					if (this.rightScrollView != null)
					{
						this.rightScrollView.ResetPosition();
					}
					return;
				}
				from = -this.moveWidth;
				to = 0f;
			}
			this.escapeTime += Time.deltaTime * (float)this.speed;
			this.moveBattle.transform.localPosition = new Vector3(Mathf.Lerp(from, to, this.escapeTime), 0f, 0f);
		}

		public void OnClickHonourShop(object data)
		{
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleShop, true, false, true, null);
		}

		public void OnClickHistoryBtn(object data)
		{
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleHistory, true, true, true, null);
		}

		public void OnClickSingUpBtn(object data)
		{
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleSingUp, true, false, true, null);
		}

		/// <summary>
		/// Covers all bgCountNum * 10 slots on both sides: smoke, own-item marks and battle flags
		/// are hidden, then any running countdown and poll timers are cancelled.
		/// </summary>
		public void HideItem()
		{
			for (int i = 0; i < this.bgCountNum * 10; i++)
			{
				this.teamWrappers[i].Smoke.gameObject.SetActive(false);
				this.teamWrappers[i].ontStarSmoke.gameObject.SetActive(false);
				this.teamEnemyWrappers[i].Smoke.gameObject.SetActive(false);
				this.teamEnemyWrappers[i].ontStarSmoke.gameObject.SetActive(false);
				for (int j = 0; j < 4; j++)
				{
					this.teamWrappers[i].MyItem[j].gameObject.SetActive(false);
					this.teamEnemyWrappers[i].MyItem[j].gameObject.SetActive(false);
				}
				this.teamWrappers[i].battleFlag.gameObject.SetActive(false);
				this.teamEnemyWrappers[i].battleFlag.gameObject.SetActive(false);
			}
			if (this.timer != -1)
			{
				this.CancelTimer(this.timer);
			}
			if (this.fightTime != -1)
			{
				this.CancelTimer(this.fightTime);
			}
		}

		/// <summary>
		/// Caches each reply by type and refills only once alliance, battle and player data have
		/// all been received; later single replies refill using the cached others.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (!this.topShow)
			{
				return;
			}
			if (data is LJDtAlliance)
			{
				this._alliance = (data as LJDtAlliance);
			}
			if (data is LJDtAllianceBattle)
			{
				this._dtAllianceBattle = (data as LJDtAllianceBattle);
			}
			if (data is LJDtPlayerMe)
			{
				this._playerMe = (data as LJDtPlayerMe);
			}
			if (this._dtAllianceBattle != null && this._playerMe != null && this._alliance != null)
			{
				this.FillData();
			}
		}

		/// <summary>
		/// Only the sign of time is checked; the countdown itself reads leftTime. A negative value
		/// stops the countdown and shows "00:00". Otherwise the one-second timer is restarted and
		/// the label is drawn at once, so there is no blank first second.
		/// </summary>
		public void ShowLeaveTime(int time)
		{
			if (time < 0)
			{
				if (this.timer != -1)
				{
					this.CancelTimer(this.timer);
				}
				this.freshTime(null);
				this.timer = -1;
				if (this._labelItemRemainTime != null)
				{
					this._labelItemRemainTime.SetText("00:00", 0);
				}
				return;
			}
			if (this.timer != -1)
			{
				this.CancelTimer(this.timer);
			}
			this.timer = this.SetTimer(1f, new LJUIEventWidget.MessageListener(this.freshTime), false);
			this.freshTime(null);
		}

		/// <summary>
		/// At zero with a live timer: in the prepare phase battle info is re-queried with Refresh;
		/// in the fight phase with no fighting slot the battle ends and the result panel opens; if
		/// a slot is still fighting, a new one-second timer checks again.
		/// </summary>
		private void freshTime(object obj)
		{
			if (this.leftTime <= 0 && this.timer != -1)
			{
				this.CancelTimer(this.timer);
				this._labelItemRemainTime.SetText("00:00", 0);
				this.timer = -1;
				if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Prepare)
				{
					LJDtAllianceBattle.QPAllianceBattleInfo query = new LJDtAllianceBattle.QPAllianceBattleInfo();
					query.Refresh = true;
					LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
					{
						query
					}));
				}
				else if (!this.fightRefrsh)
				{
					this.bBattleFinish = true;
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceResult, true, false, false, null);
				}
				else
				{
					this.timer = this.SetTimer(1f, new LJUIEventWidget.MessageListener(this.freshTime), false);
				}
				return;
			}
			// Hours, minutes and seconds with two digits each; 3725 seconds shows "01:02:05".
			string text = string.Format("{0:D2}", this.leftTime / 3600) + ":" + string.Format("{0:D2}", this.leftTime % 3600 / 60) + ":" + string.Format("{0:D2}", this.leftTime % 3600 % 60);
			if (this._labelItemRemainTime != null)
			{
				this._labelItemRemainTime.SetText(text, 0);
			}
			// The decrement comes after drawing, so the first tick shows the full value.
			this.leftTime--;
		}

		/// <summary>
		/// Writes the fight end time to the shared battle data, recomputes the countdown, sets the
		/// phase label, fills both top bars and every slot, then starts or stops the ten-second
		/// poll.
		/// </summary>
		private void FillData()
		{
			LJUIDataAllianceBattle.Instance.currentFightEndTime = this._dtAllianceBattle.Fight.EndTime;
			DateTime endTime = this._dtAllianceBattle.Fight.EndTime;
			// The fraction of a second is dropped by the int cast, and a past end time gives a
			// negative value.
			this.leftTime = (int)(endTime - LJTime.ServerTime).TotalSeconds;
			// Under three hours, 10 seconds are added and the result is capped at 10800, so 7200
			// becomes 7210 and 10795 becomes 10800. Values of 10800 or more are left unchanged,
			// and a finished battle always shows 0.
			if (!this.bBattleFinish && this.leftTime < 10800)
			{
				this.leftTime += 10;
				this.leftTime = Mathf.Clamp(this.leftTime, 0, 10800);
			}
			else if (this.bBattleFinish)
			{
				this.leftTime = 0;
			}
			if (this.leftTime < 0)
			{
				this.leftTime = 0;
			}
			// Each data refresh restarts the countdown from the newly computed value, so the poll
			// replies keep it in step with server time.
			this.ShowLeaveTime(this.leftTime);
			if (LJUIDataAllianceBattle.Instance.BattleState == LJAllianceWorldStateTypeEnum.Prepare)
			{
				this.stateLabel.SetTextByKeyWord("AllianceFightPrepare", string.Empty, string.Empty);
			}
			else
			{
				this.stateLabel.SetTextByKeyWord("AllianceFightPhase", string.Empty, string.Empty);
			}
			// Each top bar shows stars out of people * 2, two stars per slot; the battle-time
			// label uses the same total.
			this.MyAlliance.FillData(this._alliance.AllianceData.LogoId, this._alliance.AllianceData.Name, this._dtAllianceBattle.playerMainInfo.totalBattleTime.ToString(), this._dtAllianceBattle.playerMainInfo.totalStar, LJUIDataAllianceBattle.Instance.People);
			this.EnmeyAlliance.FillData(this._dtAllianceBattle.Fight.AllianceLogo, this._dtAllianceBattle.Fight.AllianceName, this._dtAllianceBattle.enemyMainInfo.totalBattleTime.ToString(), this._dtAllianceBattle.enemyMainInfo.totalStar, LJUIDataAllianceBattle.Instance.People);
			List<LJPlayerInfo> playerInfos = this._dtAllianceBattle.Fight.PlayerInfos;
			List<LJPlayerInfo> enemyPlayerInfos = this._dtAllianceBattle.Fight.EnemyPlayerInfos;
			if (playerInfos.Count != enemyPlayerInfos.Count && playerInfos.Count != LJUIDataAllianceBattle.Instance.People)
			{
				Debug.LogError("people miss");
			}
			this.fightRefrsh = false;
			// Slots beyond the wrapper count are skipped, and an enemy slot is filled only where
			// the enemy list has an entry at that index.
			for (int i = 0; i < playerInfos.Count; i++)
			{
				if (this.teamWrappers.Count > i)
				{
					if (playerInfos[i].StateInfo.IsFighting || (enemyPlayerInfos.Count > i && enemyPlayerInfos[i].StateInfo.IsFighting))
					{
						this.fightRefrsh = true;
					}
					this.teamWrappers[i].FillData(i, playerInfos[i], this._playerMe.CharId);
					if (enemyPlayerInfos.Count > i)
					{
						this.teamEnemyWrappers[i].FillData(i, enemyPlayerInfos[i], string.Empty);
					}
				}
			}
			// While any slot fights, player state is polled every ten seconds; each reply reaches
			// FillData again and reschedules the poll, and once nothing is fighting the poll is
			// cancelled.
			if (this.fightRefrsh)
			{
				if (this.fightTime != -1)
				{
					this.CancelTimer(this.fightTime);
				}
				this.fightTime = this.SetTimer(10f, new LJUIEventWidget.MessageListener(this.freshFightTime), false);
			}
			else
			{
				if (this.fightTime != -1)
				{
					this.CancelTimer(this.fightTime);
				}
				this.fightTime = -1;
			}
		}

		/// <summary>
		/// Requests fresh player state; the reply comes back through OnDataQuery and FillData.
		/// </summary>
		private void freshFightTime(object obj)
		{
			LJDtAllianceBattle.QPAllianceBattlePlayerStateInfo query = new LJDtAllianceBattle.QPAllianceBattlePlayerStateInfo();
			query.Refresh = true;
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[]
			{
				query
			}));
		}

		public override void Destroy()
		{
			// While the panel's scale animation is running, only delayDestroy is set and nothing
			// is released.
			if (!this.isScaleDone)
			{
				this.delayDestroy = true;
				return;
			}
			foreach (LJUIPanelAllianceBattleMain.TeamWrapper current in this.teamWrappers)
			{
				current.Desotry();
			}
			this.teamWrappers = null;
			foreach (LJUIPanelAllianceBattleMain.TeamWrapper current2 in this.teamEnemyWrappers)
			{
				current2.Desotry();
			}
			this.teamEnemyWrappers = null;
			if (this.MyAlliance != null)
			{
				this.MyAlliance.Destory();
			}
			this.MyAlliance = null;
			if (this.EnmeyAlliance != null)
			{
				this.EnmeyAlliance.Destory();
			}
			this.EnmeyAlliance = null;
			base.Destroy();
		}

		/// <summary>
		/// Writes the chosen slot index, the side, that slot's character id and whether it is the
		/// local player's own team into the shared LJUIDataAllianceBattle instance, then opens the
		/// battling-info panel. Clicks do nothing once the battle has finished.
		/// </summary>
		private void playerTeamBtnClick(object obj)
		{
			if (this.bBattleFinish)
			{
				return;
			}
			LJUIButton button = obj as LJUIButton;
			// userData holds the index written in InitialMapUI, so "3" gives 3, the fourth player
			// in Fight.PlayerInfos.
			int index = Convert.ToInt16(button.userData);
			LJUIDataAllianceBattle.Instance.teamIndex = index;
			LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam = true;
			LJUIDataAllianceBattle.Instance.curAllianceBattleCharId = this._dtAllianceBattle.Fight.PlayerInfos[index].CharId;
			if (this._playerMe.CharId == LJUIDataAllianceBattle.Instance.curAllianceBattleCharId)
			{
				LJUIDataAllianceBattle.Instance.LookMyTeamInfo = true;
			}
			else
			{
				LJUIDataAllianceBattle.Instance.LookMyTeamInfo = false;
			}
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattlingInfo, true, false, true, null);
		}

		/// <summary>
		/// Like playerTeamBtnClick, but for the enemy list; LookMyTeamInfo is always false here.
		/// </summary>
		private void enemyTeamBtnClick(object obj)
		{
			if (this.bBattleFinish)
			{
				return;
			}
			LJUIButton button = obj as LJUIButton;
			int index = Convert.ToInt16(button.userData);
			LJUIDataAllianceBattle.Instance.teamIndex = index;
			LJUIDataAllianceBattle.Instance.IsMyAlllianceBattleTeam = false;
			LJUIDataAllianceBattle.Instance.curAllianceBattleCharId = this._dtAllianceBattle.Fight.EnemyPlayerInfos[index].CharId;
			LJUIDataAllianceBattle.Instance.LookMyTeamInfo = false;
			LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattlingInfo, true, false, true, null);
		}

		public void Onbtnstate(object data)
		{
			this.SendMessage("OnClickState");
		}

		private void closeBtnClick(object obj)
		{
			this.SendMessage(CloseBtnClickEvent);
		}

		/// <summary>
		/// Holds one alliance's top-bar widgets: portrait, name, battle-time label and star
		/// progress bar.
		/// </summary>
		public class TopInfoWrapper
		{
			public LJUIImage imagePhoto;

			public LJUILabel allianceName;

			public LJUILabel battleTime;

			public LJUIProgressBar processBar;

			/// <summary>
			/// With 30 stars and 25 people, the bar reads "30/50" and is filled to 0.6; the
			/// battle-time label shows its text over the same people * 2 total.
			/// </summary>
			public void FillData(int heroIconId, string name, string battleTimeStr, int star, int people)
			{
				this.processBar.SetText(string.Concat(new object[]
				{
					star,
					"/",
					people * 2
				}));
				this.imagePhoto.SetIcon(heroIconId);
				this.allianceName.SetText(name, 0);
				this.processBar.SetValue((float)star / (float)(people * 2));
				this.battleTime.SetText(battleTimeStr + "/" + people * 2, 0);
			}

			public void Destory()
			{
				if (this.imagePhoto != null)
				{
					this.imagePhoto.Destroy();
					this.imagePhoto = null;
				}
				if (this.processBar != null)
				{
					this.processBar.Destroy();
					this.processBar = null;
				}
				this.battleTime = null;
				this.allianceName = null;
			}
		}

		/// <summary>
		/// Pairs one donated item with the position key it was stored under.
		/// </summary>
		private class ItemInfo
		{
			public LJDonateItem Item;

			public string Position;
		}

		/// <summary>
		/// Holds the widgets of one map slot and fills them from one player's info.
		/// </summary>
		public class TeamWrapper
		{
			public List<LJUIImage> ItemIcon = new List<LJUIImage>();

			public List<LJUIImage> ItemSide = new List<LJUIImage>();

			public List<Transform> MyItem = new List<Transform>();

			public GameObject GO;

			public LJUILabel nameLabel;

			public LJUILabel powerLabl;

			public LJUIImage star1;

			public LJUIImage star2;

			public Transform battleFlag;

			public Transform Smoke;

			public Transform ontStarSmoke;

			/// <summary>
			/// Sets the icon at Position from the item table and the frame sprite from its quality,
			/// and shows the own-item mark when the donor's character id equals MyId.
			/// </summary>
			public void SetItem(LJDonateItem Item, int Position, string MyId)
			{
				LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(Item.ItemId);
				this.ItemIcon[Position].SetMaskIcon(itemTab.IconResId, 159503);
				string fightDropsCircleName = LJUIUtils.Instance.GetFightDropsCircleName(itemTab.Quality);
				this.ItemSide[Position].SetSpriteByName(fightDropsCircleName);
				if (Item.CharId == MyId)
				{
					this.MyItem[Position].gameObject.SetActive(true);
				}
			}

			public void FillData(int i, LJPlayerInfo Info, string MyId)
			{
				this.GO.SetActive(true);
				// Numbering is one-based, so slot 0 reads "1." followed by the character name.
				this.nameLabel.SetText(i + 1 + "." + Info.CharName, 0);
				if (Info.CharId == MyId)
				{
					// The local player's own name is tinted yellow; every other name is reset to
					// white.
					this.nameLabel.SetColor(new Color(1f, 0.8980392f, 0.08235294f));
				}
				else
				{
					this.nameLabel.SetColor(Color.white);
				}
				string powerPrefix = LJUIUtils.Instance.GetString("HeroFightPowerGuild");
				this.powerLabl.SetText(powerPrefix + Info.FightValue, 0);
				// Two stars show both star images and one smoke effect; one star shows only star2
				// and the other smoke effect.
				if (Info.StateInfo.Star == 2)
				{
					this.star1.Visible = true;
					this.star2.Visible = true;
					this.Smoke.gameObject.SetActive(true);
				}
				if (Info.StateInfo.Star == 1)
				{
					this.star2.Visible = true;
					this.ontStarSmoke.gameObject.SetActive(true);
				}
				this.battleFlag.gameObject.SetActive(Info.StateInfo.IsFighting);
				List<LJUIPanelAllianceBattleMain.ItemInfo> list = new List<LJUIPanelAllianceBattleMain.ItemInfo>();
				// Item keys are parsed as item positions, so key "2" fills the third icon; a key
				// that is not a number makes int.Parse throw.
				foreach (KeyValuePair<string, LJDonateItem> current in Info.Items)
				{
					LJUIPanelAllianceBattleMain.ItemInfo itemInfo = new LJUIPanelAllianceBattleMain.ItemInfo();
					itemInfo.Item = current.Value;
					itemInfo.Position = current.Key;
					list.Add(itemInfo);
				}
				if (list != null)
				{
					for (int j = 0; j < list.Count; j++)
					{
						this.SetItem(list[j].Item, int.Parse(list[j].Position), MyId);
					}
				}
			}

			/// <summary>
			/// Hides the slot and its star and smoke visuals, returning it to the empty state.
			/// </summary>
			public void Release()
			{
				this.GO.SetActive(false);
				this.star1.Visible = false;
				this.star2.Visible = false;
				this.ontStarSmoke.gameObject.SetActive(false);
				this.Smoke.gameObject.SetActive(false);
			}

			/// <summary>
			/// Hides the slot, destroys its star, icon and frame widgets, and drops references to
			/// the rest.
			/// </summary>
			public void Desotry()
			{
				this.GO.SetActive(false);
				if (this.star1 != null)
				{
					this.star1.Destroy();
				}
				this.star1 = null;
				if (this.star2 != null)
				{
					this.star2.Destroy();
				}
				this.star2 = null;
				if (this.battleFlag != null)
				{
					this.battleFlag = null;
				}
				this.battleFlag = null;
				this.ontStarSmoke = null;
				this.Smoke = null;
				if (this.ItemIcon != null)
				{
					foreach (LJUIImage current in this.ItemIcon)
					{
						current.Destroy();
					}
				}
				this.ItemIcon = null;
				if (this.ItemSide != null)
				{
					foreach (LJUIImage current2 in this.ItemSide)
					{
						current2.Destroy();
					}
				}
				this.ItemSide = null;
			}
		}

		/// <summary>
		/// None means idle; RightMoving shows the player map and LeftMoving shows the enemy map.
		/// </summary>
		private enum MovingDirection
		{
			None,
			RightMoving,
			LeftMoving
		}
	}
}
