/*
 * Shows a preview of the selected maze map: description, reward text, up to five boss portraits,
 * and buttons to challenge, sweep or list enemies. IntialValues binds the widgets, builds the
 * portrait slots and sends data queries. Every reply goes to OnDataQuery, which calls FillData
 * once monster, monster-team, maze-logic and player data are all cached. GetMazeNum counts the
 * map's unvisited points and leaves their strength cost in TotalStrength, which the sweep dialog
 * checks against the player's strength. Sweep results arrive through OnDataChange, are stored in
 * LJUIDataMap and open the results panel.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using Object=UnityEngine.Object;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The change handlers added at the end of IntialValues are removed at the start of Destroy's
    /// real teardown, so the two lists must be kept in step.
    /// </summary>
    public class LJUIPanelMazePreview : LJUIPanel
    {
        /// <summary>
        ///   返回
        /// </summary>
        public const string NextBtnEvent = "NextBtnEvent";

        /// <summary>
        ///   Tips按钮
        /// </summary>
        public const string TipsBtnClickEvent = "TipsBtnClickEvent";

        private const string CLOSE_ANIM_NAME = "Chat_AnimationBack";             //关闭动画脚本

        /// <summary>
        /// Bound to the widget "LJUIButtonStart" and runs OnNextBtnClick, the challenge flow.
        /// </summary>
        private LJUIButton _btnNext;
        private LJUIButton _btnBack;
        /// <summary>
        /// Bound to "LJUIButtonWipeOut1" and runs the sweep flow through OnStartBtnClick.
        /// </summary>
        private LJUIButton _btnStart;
		private LJUIButton _btnMazeShop;
        private LJUILabel _labelFightInfo;
        private LJUILabel _labelRewardDesc;

	    private LJDtMonsterCfg _monsterCfg;
	    private LJDtMonsterTeamCfg _monsterTeamCfg;
	    private LJDtMazeLogic _mazeLogic;
	    private LJDtPlayerMe _playerMe;

		/// <summary>
		/// Sets both the number of portrait slots and the number of star images per slot.
		/// FillMonsterData adds at most five monsters, one per BossNTeamID, so its slot indexes
		/// stay within 0..4.
		/// </summary>
		private const int MaxShowMonsterCount = 5;
		
		/// <summary>
		/// One wrapper per portrait slot: index 0 is "LJUIEnemy1", index 4 is "LJUIEnemy5". Destroy
		/// releases the wrappers and sets the list to null.
		/// </summary>
		private List<MonsterWrapper> _monsterList = new List<MonsterWrapper>();

		private bool _isHasChance = true;
		private bool _isHasStrength = true;

        public LJUIPanelMazePreview(int id) : base(id)
        {
        }

        /// <summary>
        ///   UI初始化
        /// </summary>
        public override void IntialValues()
        {
            _btnNext = FindWidget<LJUIButton>("LJUIButtonStart");
            _btnBack = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnStart = FindWidget<LJUIButton>("LJUIButtonWipeOut1");
            _labelFightInfo = FindWidget<LJUILabel>("LJUILabelFightInfo");
            _labelRewardDesc = FindWidget<LJUILabel>("LJUILabelAward1");

            // Must run before any FillData call, because FillMonsterData indexes _monsterList by
            // position.
            FindMonsterWeight();

            _btnNext.AddMsgHandler(OnNextBtnClick);
            _btnBack.AddMsgHandler(OnBackBtnClick);
			_btnStart.AddMsgHandler(OnStartBtnClick);
			// Kept hidden until FillData confirms that the map was passed and still has unvisited
			// points.
			_btnStart.Visible = false;

            LJUIButton btn = FindWidget<LJUIButton>("LJUIButtonLookUp");
            btn.AddMsgHandler(OnClickBtnShowList);

            // The replies can arrive in any order. OnDataQuery fills the UI only after all four of
            // the cached references are set.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMysticCastle, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonsterTeam, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonster, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJDtMazeLogic.QPMazeLogicInfo mazeLogic = new LJDtMazeLogic.QPMazeLogicInfo();
            // Refresh is set here and again on the re-query after a sweep.
            mazeLogic.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnDataQuery, mazeLogic));
            // Paired with the LJMsgDtDelChangeHandler calls in Destroy. A handler added here
            // without a matching removal there keeps calling OnDataChange after teardown.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtMazeLogic, OnDataChange));
        }

        /// <summary>
        ///   显示事件
        /// </summary>
        public override void OnPanelShow()
        {
        }

		/// <summary>
		///   销毁回调
		/// </summary>
		public override void Destroy()
		{
			// While the scale animation is unfinished, only delayDestroy is set and nothing is
			// torn down. Everything below, including removing the change handlers, runs only on a
			// call made after isScaleDone becomes true.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtMazeLogic, OnDataChange));

            // After this the slot list is null, so FillMonsterData cannot run on this panel again.
            // The change handlers are removed before this point so that data changes no longer
            // reach it.
            if (_monsterList != null)
			{
				for (int i = 0; i < _monsterList.Count; i++)
				{
                    _monsterList[i].Release();
                    _monsterList[i] = null;
				}
				_monsterList.Clear();
                _monsterList = null;
			}

            _btnNext = null;
            _btnBack = null;
            _btnStart = null;
            _labelFightInfo = null;
            _labelRewardDesc = null;

		    _monsterCfg = null;
		    _monsterTeamCfg = null;
		    _mazeLogic = null;
		    _playerMe = null;

			base.Destroy();

		}

        private void FillData()
        {
            // An index of 0 means no map is selected. The early return leaves the labels, slots
            // and sweep button as they were.
            if (LJUIDataMaze.Instance.selectMazeIndex == 0)
            {
                return;
            }

            LJDtMysticCastleCfg levelShowCfg = LJUIUtils.Instance.GetMysticCastleCfg();
            LJDtMysticCastleTab mysticCastleTab = levelShowCfg.GetTab(LJUIDataMaze.Instance.selectMazeIndex) as LJDtMysticCastleTab;
            string strMapDesInfo = mysticCastleTab.Describe;
            _labelFightInfo.SetTextByKeyWord(strMapDesInfo);//关卡类型
            _labelRewardDesc.SetTextByKeyWord(mysticCastleTab.RewardDesc);

            // The reward text is also stored in the shared LJUIDataMaze instance.
            LJUIDataMaze.Instance.RewardDesc = mysticCastleTab.RewardDesc;

            FillMonsterData(mysticCastleTab);

			// Reset on every fill, so a map that no longer qualifies hides the sweep button again.
			_btnStart.Visible = false;

			int BoxNum = 0;
			int MosterNum = 0;
			int BossNum = 0;
			GetMazeNum(out BoxNum, out MosterNum, out BossNum);
			// Sweeping is offered only when at least one point is still unvisited and the map id
			// is in AlreadyPassMaps. For example, a passed map with every point in
			// AlreadyPassPoint gives all counts 0, and the button stays hidden.
			if (BoxNum != 0 || MosterNum != 0 || BossNum != 0)
			{
				if (_mazeLogic.AlreadyPassMaps != null && _mazeLogic.AlreadyPassMaps.Count != 0 && _mazeLogic.AlreadyPassMaps.Contains(LJUIDataMaze.Instance.selectMazeIndex))
				{
					_btnStart.Visible = true;
				}
			}


			UICamera.currentCamera.enabled = true;
        }

		/// <summary>
		/// Walks the map row's ExtraInfo. In each entry, [0] is a point id, [1] is a type code and
		/// [4] is a strength cost. For example, unvisited entries {type 2, cost 6} and {type 3,
		/// cost 10} give MosterNum 1, BossNum 1 and TotalStrength 16. The method overwrites
		/// TotalStrength on every call, and FillData, OnNextBtnClick and OnStartBtnClick all call
		/// it.
		/// </summary>
		private void GetMazeNum(out int BoxNum, out int MosterNum, out int BossNum)
		{
			BoxNum = 0;
			MosterNum = 0;
			BossNum = 0;
			TotalStrength = 0;
			LJDtMysticCastleCfg levelShowCfg = LJUIUtils.Instance.GetMysticCastleCfg();
			LJDtMysticCastleTab mysticCastleTab = levelShowCfg.GetTab(LJUIDataMaze.Instance.selectMazeIndex) as LJDtMysticCastleTab;
			foreach (var arrayInfo in mysticCastleTab.ExtraInfo)
			{
				// Points already in AlreadyPassPoint add nothing to the counts or the cost.
				if (_mazeLogic.AlreadyPassPoint.Contains(arrayInfo[0]))
				{
					continue;
				}
				else
				{
					// Only entries with at least six values are counted. Shorter entries add
					// neither a count nor a cost.
					if (arrayInfo.Count > 5)
					{
						// Type 1 counts as a box, 2 as a monster and 3 as a boss. Any other type
						// code still adds its cost to TotalStrength but adds to no count.
						if (arrayInfo[1] == 1)
						{
							BoxNum += 1;
						}
						else if (arrayInfo[1] == 2)
						{
							MosterNum += 1;
						}
						else if (arrayInfo[1] == 3)
						{
							BossNum += 1;
						}
						TotalStrength += arrayInfo[4];
					}
				}
				
			}
		}

		/// <summary>
		/// Set as a side effect of GetMazeNum. The wipe-out dialog shows this value, and its
		/// callback compares the same value against the player's strength, because no GetMazeNum
		/// call runs between them in this class.
		/// </summary>
		private int TotalStrength;

        /// <summary>
        /// Builds the five slots from widget naming conventions, so renaming prefab children breaks
        /// the lookup.
        /// </summary>
        private void FindMonsterWeight()
        {
            for (int i = 1; i <= MaxShowMonsterCount; ++i)
            {
                MonsterWrapper monster = new MonsterWrapper();
                monster.Go = FindChild("LJUIEnemy" + i, cachedTransform).gameObject;
                string iconName = "LJUIImageIcon" + i;
                monster.IconPhoto = FindWidget<LJUIImage>(iconName);

                monster.IconBtn = FindWidget<LJUIButton>("LJUIButtonHeroIcon" + i);
                // All five icon buttons share one handler, which identifies the monster from the
                // clicked button's userData.
                monster.IconBtn.AddMsgHandler(OnIconBtnClick);

                string qualityName = "LJUIImageSide" + i;
                monster.IconQuality = FindWidget<LJUIImage>(qualityName);

                for (int index = 1; index <= MaxShowMonsterCount; ++index)
                {
                    // The star number comes first and the slot number last. For example, star 3 of
                    // slot 2 is "3LJUIImageEnemyStar2".
                    string starName = index + "LJUIImageEnemyStar" + i;
                    monster.IconStar[index - 1] = FindWidget<LJUIImage>(starName);
                }

                // The table name for slot i, e.g. "LJUISmallStar3". MonsterWrapper.FillData passes
                // it to the panel's ResetNGUITable.
                monster.TableName = "LJUISmallStar" + i;

                _monsterList.Add(monster);
            }
        }

        private void OnIconBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            // itemKey is assigned before the emptiness check, so an empty userData is still stored
            // there.
            LJUIDataSign.Instance.itemKey = btn.userData;

            if (btn.userData.Length == 0) return;
            string[] info = btn.userData.Split('|');
            // MonsterWrapper.FillData writes userData as five '|' fields:
            // id|quality|level|type|index. For example, "1203|4|30|boss|0" sets CurBossId to 1203.
            // Any other field count logs an error and opens nothing.
            if (info.Length != 5)
            {
                Debug.LogError("error at panel mission info");
                return;
            }
            // int.Parse throws a FormatException if the first field is not an integer.
            LJUIDataMazePrepare.Instance.CurBossId = int.Parse(info[0]);                  
            //显示
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeEnemyTroops);
        }

        /// <summary>
        ///   挑战按钮
        /// </summary>
        private void OnNextBtnClick(object obj)
        {
			int BoxNum = 0;
			int MosterNum = 0;
			int BossNum = 0;
			GetMazeNum(out BoxNum, out MosterNum, out BossNum);
			// With no unvisited box, monster or boss left, the code shows error 185 and starts
			// nothing.
			if (BoxNum == 0 && MosterNum == 0 && BossNum == 0)
			{
				LJUIUtils.Instance.ShowUIErrorInfo(185);
				return;
			}

            // When maze logic holds a non-zero ConfigID, an enter operation is sent with the
            // selected quality. Otherwise the fight-prepare panel opens.
            if (_mazeLogic != null && _mazeLogic.ConfigID != 0)
            {
                LJDtMazeLogic.OPMazeEnterInfo opMazeEnter = new LJDtMazeLogic.OPMazeEnterInfo();
                opMazeEnter.Quality = (LJQualityEnum)LJUIDataMaze.Instance.selectMazeQuality;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, opMazeEnter));
            }
            else
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeFightPrepare);
            }
        }

        /// <summary>
        ///   返回按钮
        /// </summary>
        private void OnBackBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

		/// <summary>
		///   扫荡按钮
		/// </summary>
		private void OnStartBtnClick(object obj)
		{
			// GetMazeNum runs again here so that the strength shown in the dialog matches the
			// value the callback checks.
			if (_mazeLogic != null)
			{
				int BoxNum = 0;
				int MosterNum = 0;
				int BossNum = 0;
				GetMazeNum(out BoxNum, out MosterNum, out BossNum);
				// The arguments fill the "MazeWipeOut" string in the order strength, monsters,
				// bosses, boxes.
				LJUIUtils.Instance.ShowUIDialog(
					LJUIUtils.Instance.GetString("MazeWipeOut", TotalStrength.ToString(), MosterNum.ToString(), BossNum.ToString(), BoxNum.ToString()),
					LJUIUtils.Instance.GetString("Yes"),
				   LJUIUtils.Instance.GetString("No"),
					DialogStyle.OK_CLOSE,
					OnCallBackDialogWipeOut, false);
			}
		}

		private void OnCallBackDialogWipeOut(object obj)
		{
			if (LJUIDataDialog.Instance.operate == OperateType.Ok)
			{
				// Equality is enough. With TotalStrength 16, a CurStrength of 16 sends the sweep,
				// while 15 opens the buy-strength flow instead.
				if (TotalStrength <= _playerMe.CurStrength)
				{
					LJDtMysticCastleCfg levelShowCfg = LJUIUtils.Instance.GetMysticCastleCfg();
					LJDtMysticCastleTab mysticCastleTab = levelShowCfg.GetTab(LJUIDataMaze.Instance.selectMazeIndex) as LJDtMysticCastleTab;
					if (mysticCastleTab != null)
					{
						LJDtMazeLogic.OpMazeSweepInfo opMazeSweep = new LJDtMazeLogic.OpMazeSweepInfo();
						// The sweep targets the config row's Id for the selected map index.
						opMazeSweep.MapId = mysticCastleTab.Id;
						LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, opMazeSweep));
					}
				}
				else
				{
					// The flag is set before BuyPhysical runs.
					LJUIDataBuyPhysical.Instance.OpenByMissionInfo = true;
					LJUIDataBuyPhysical.Instance.BuyPhysical();
				}
			}

		}

        public void OnClickBtnShowList(object data)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeEnemyTroops,true,true);
        }

        /// <summary>
        ///   数据改变
        /// </summary>
        /// <param name="data"></param>
        /// <param name="changeParams"></param>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // A money change re-queries player data. Because the other three references are
            // already cached, the reply makes OnDataQuery run FillData again, which redraws the
            // whole preview.
            if (data is LJDtPlayerMe)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtPlayer.OpMoney)
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                    }
                }
            }
            if (data is LJDtMazeLogic)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    // Only sweep notices are handled here. Every other maze-logic change is
                    // ignored.
                    if (param is LJDtMazeLogic.OPMazeSweepNotice)
                    {
                        LJDtMazeLogic.OPMazeSweepNotice opResult = param as LJDtMazeLogic.OPMazeSweepNotice;
                        List<LJSweepResult> sweepResults = new List<LJSweepResult>();
                        foreach (LJSweepResult item in opResult.Res.GoodsInfos)
                        {
                            sweepResults.Add(item);
                            // A missing drop list becomes an empty list, so the coin scan below
                            // and any reader of sweepResults can iterate without null checks.
                            if (item.DrownItems == null)
                            {
                                item.DrownItems = new List<LJGoodsInfo>();
                            }
                            foreach (LJGoodsInfo goodInfo in item.DrownItems)
                            {
                                // Gold takes the amount of a MysticCastleCoin drop. If there are
                                // several, the last one wins. If there are none, Gold keeps its
                                // received value.
                                if (goodInfo.TypeEnum == LJDropDownEnum.MysticCastleCoin)
                                {
                                    item.Gold = goodInfo.Num;
                                }
                            }
                        }
                        // An empty result list opens nothing, leaving this panel shown and the
                        // maze data not re-queried.
                        if (sweepResults.Count != 0)
                        {
                            LJUIDataMap.Instance.sweepResults = sweepResults;
                            LJUIDataMap.Instance.addItems = opResult.Res.PassInfos;
                            LJUIDataMap.Instance.MazeWipeOut = true;
                            for (int j = 0; j < LJUIDataMap.Instance.sweepResults.Count; ++j)
                            {
                                if (LJUIDataMap.Instance.sweepResults[j].DrownItems == null)
                                {
                                    LJUIDataMap.Instance.sweepResults[j].DrownItems = new List<LJGoodsInfo>();
                                }
                            }

                            // The results panel opens as a modal panel with IsCloseAuto set.
                            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                            arg.IsModel = true;
                            arg.IsCloseAuto = true;
                            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIWipeOutTenth, arg));

                            // The refreshed maze-logic reply goes to OnDataQuery, which redraws
                            // the counts and the sweep button.
                            LJDtMazeLogic.QPMazeLogicInfo mazeLogic = new LJDtMazeLogic.QPMazeLogicInfo();
                            mazeLogic.Refresh = true;
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnDataQuery, mazeLogic));

                            // This preview is hidden after the results panel is requested.
                            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMazePreview));
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   数据查询回调
        /// </summary>
        /// <param name="data"></param>
        private void OnDataQuery(LJData data)
        {
	        // Each reply replaces the cached reference of its type, so a later re-query swaps in
	        // the new data.
	        if (data is LJDtMonsterCfg)
	        {
		        _monsterCfg = data as LJDtMonsterCfg;
	        }
	        if (data is LJDtMonsterTeamCfg)
	        {
		        _monsterTeamCfg = data as LJDtMonsterTeamCfg;
	        }
            if (data is LJDtMazeLogic)
            {
                _mazeLogic = data as LJDtMazeLogic;
            }
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }

            // The preview fills only after all four are present. From then on, every later reply
            // of these types triggers a full FillData again.
            if (_monsterCfg != null
                && _monsterTeamCfg != null 
                && _mazeLogic != null
                && _playerMe != null)
            {
                FillData();
            }
        }

        /// <summary>
        /// Holds the fields copied from one monster config row, so sorting and slot filling need no
        /// further table lookups.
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

            public MonsterPair(bool isBoss, int monsterType, int monsterId, int monsterIconId, int monsterQuality, int monsterLevel, int starCount)
            {
                IsBoss = isBoss;
                MonsterType = monsterType;
                MonsterId = monsterId;
                MonsterIconId = monsterIconId;
                MonsterQuality = monsterQuality;
                MonsterLevel = monsterLevel;
                StarCount = starCount;
            }
        }

        /// <summary>
        /// Hides all slots first, so slots left from a previously shown map disappear. Then it
        /// collects Monster1 of each of the five boss teams. A team is skipped if its row is
        /// missing, its Monster1 is 0, or the monster row is missing. For example, if only teams 1
        /// and 3 resolve and team 3's monster is a boss, the boss goes to slot 0, the other monster
        /// to slot 1, and slots 2 to 4 stay hidden.
        /// </summary>
        private void FillMonsterData(LJDtMysticCastleTab mysticCastleTab)
        {
        	for (int i = 0; i < _monsterList.Count; i++)
        	{
                _monsterList[i].Clear();
        	}

			 ushort monsterId;
			 List<MonsterPair> monsterIds = new List<MonsterPair>();

            // Only the first member of each team is shown, whatever else the team contains.
            int monsterTeamId = mysticCastleTab.Boss1TeamID;
            LJDtMonsterTeamTab monsterTeam = _monsterTeamCfg.GetTab(monsterTeamId) as LJDtMonsterTeamTab;

			 if (monsterTeam != null)
			 {
                 monsterId = monsterTeam.Monster1;
                 if (monsterId != 0)
				 {
                     LJDtMonsterTab monsterCfg = _monsterCfg.GetTab(monsterId) as LJDtMonsterTab;
					 if (monsterCfg != null)
					 {
                         MonsterPair monsterPair = new MonsterPair(monsterCfg.Boss, monsterCfg.MonsterType, monsterCfg.Id, monsterCfg.IconResId, monsterCfg.Quality, monsterCfg.Level, monsterCfg.Star);
                         monsterIds.Add(monsterPair);
					}
				}

			}

            monsterTeamId = mysticCastleTab.Boss2TeamID;
            monsterTeam = _monsterTeamCfg.GetTab(monsterTeamId) as LJDtMonsterTeamTab;

            if (monsterTeam != null)
            {
                monsterId = monsterTeam.Monster1;
                if (monsterId != 0)
                {
                    LJDtMonsterTab monsterCfg = _monsterCfg.GetTab(monsterId) as LJDtMonsterTab;
                    if (monsterCfg != null)
                    {
                        MonsterPair monsterPair = new MonsterPair(monsterCfg.Boss, monsterCfg.MonsterType, monsterCfg.Id, monsterCfg.IconResId, monsterCfg.Quality, monsterCfg.Level, monsterCfg.Star);
                        monsterIds.Add(monsterPair);
                    }
                }
            }

            monsterTeamId = mysticCastleTab.Boss3TeamID;
            monsterTeam = _monsterTeamCfg.GetTab(monsterTeamId) as LJDtMonsterTeamTab;

            if (monsterTeam != null)
            {
                monsterId = monsterTeam.Monster1;
                if (monsterId != 0)
                {
                    LJDtMonsterTab monsterCfg = _monsterCfg.GetTab(monsterId) as LJDtMonsterTab;
                    if (monsterCfg != null)
                    {
                        MonsterPair monsterPair = new MonsterPair(monsterCfg.Boss, monsterCfg.MonsterType, monsterCfg.Id, monsterCfg.IconResId, monsterCfg.Quality, monsterCfg.Level, monsterCfg.Star);
                        monsterIds.Add(monsterPair);
                    }
                }
            }

            monsterTeamId = mysticCastleTab.Boss4TeamID;
            monsterTeam = _monsterTeamCfg.GetTab(monsterTeamId) as LJDtMonsterTeamTab;

            if (monsterTeam != null)
            {
                monsterId = monsterTeam.Monster1;
                if (monsterId != 0)
                {
                    LJDtMonsterTab monsterCfg = _monsterCfg.GetTab(monsterId) as LJDtMonsterTab;
                    if (monsterCfg != null)
                    {
                        MonsterPair monsterPair = new MonsterPair(monsterCfg.Boss, monsterCfg.MonsterType, monsterCfg.Id, monsterCfg.IconResId, monsterCfg.Quality, monsterCfg.Level, monsterCfg.Star);
                        monsterIds.Add(monsterPair);
                    }
                }
            }

            monsterTeamId = mysticCastleTab.Boss5TeamID;
            monsterTeam = _monsterTeamCfg.GetTab(monsterTeamId) as LJDtMonsterTeamTab;

            if (monsterTeam != null)
            {
                monsterId = monsterTeam.Monster1;
                if (monsterId != 0)
                {
                    LJDtMonsterTab monsterCfg = _monsterCfg.GetTab(monsterId) as LJDtMonsterTab;
                    if (monsterCfg != null)
                    {
                        MonsterPair monsterPair = new MonsterPair(monsterCfg.Boss, monsterCfg.MonsterType, monsterCfg.Id, monsterCfg.IconResId, monsterCfg.Quality, monsterCfg.Level, monsterCfg.Star);
                        monsterIds.Add(monsterPair);
                    }
                }
            }


			if (monsterIds.Count != 0)
			{
                //排序

                monsterIds.Sort((hero1, hero2) => hero2.IsBoss.CompareTo(hero1.IsBoss));

                // The pair's position after sorting is its slot index, and that index is written
                // into userData.
                for (int index = 0; index < monsterIds.Count; ++index)
				{
                    MonsterPair pair = monsterIds[index];
                    if (pair.IsBoss)
                    {
                        // "boss" or "other" becomes the fourth userData field, which
                        // OnIconBtnClick does not read.
                        _monsterList[index].FillData(this,pair.MonsterId, pair.MonsterIconId, pair.MonsterQuality, pair.MonsterLevel, pair.StarCount, "boss", index);
                    }
                    else
                    {
                        _monsterList[index].FillData(this, pair.MonsterId, pair.MonsterIconId, pair.MonsterQuality, pair.MonsterLevel, pair.StarCount, "other", index);
                    }
				}
			}
        }

        /// <summary>
        /// Wraps one portrait slot's widgets. FillData shows the slot and draws it, and Clear hides
        /// it.
        /// </summary>
        private class MonsterWrapper
        {
            public int MonsterId;
            public GameObject Go;
            public LJUIButton IconBtn;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;

            public string TableName;

            /// <summary>
            /// An entry can be null when its widget name was not found. FillData skips null
            /// entries.
            /// </summary>
            public LJUIImage[] IconStar = new LJUIImage[MaxShowMonsterCount];

            public MonsterWrapper()
            {
                
            }

            public void FillData(LJUIPanel panel, int monsterId,  int monsterIconId,  int monsterQuality,  int monsterLevel, int starCount, string monsterType, int index)
            {
                MonsterId = monsterId;
                UIUtils.SetActive(Go, true);
                // userData is written only when the slot has an icon image, so a slot without one
                // keeps its previous userData.
                if (IconPhoto != null)
                {
                    IconPhoto.SetIcon(monsterIconId);
                    IconBtn.userData = monsterId + "|" + monsterQuality + "|" + monsterLevel + "|" + monsterType + "|" + index;
                }
                if (IconQuality != null)
                {
                    // The quality picks the frame sprite, e.g. quality 4 gives
                    // "UINewIconHeroQuality4".
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + monsterQuality);
                }
                
                for (int index1 = 0; index1 < MaxShowMonsterCount; ++index1)
                {
                    LJUIImage iconStar = IconStar[index1];
                    if (iconStar != null)
                    {
                        // The first starCount stars are shown and the rest hidden. For example,
                        // starCount 3 shows stars 1 to 3 and hides 4 and 5. A value of 5 or more
                        // shows all five.
                        if (index1 < starCount)
                        {
                            iconStar.SetVisible(true);
                        }
                        else
                        {
                            iconStar.SetVisible(false);
                        }
                    }
                }

                // Runs after the star visibility changes, passing this slot's TableName to the
                // panel.
                panel.ResetNGUITable(TableName);
            }

            public void Clear()
            {
				// Only hides the slot. userData and star visibility are left for the next FillData
				// to overwrite.
				UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Has no body. Destroy still calls it for every slot before dropping the list.
            /// </summary>
            public void Release()
            {
                
            }
        }
    }
}
