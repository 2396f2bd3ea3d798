/*
 * Routes fights through three stages, all keyed by the current fight type. GoToFight records
 * FightType and runs an entry handler. That handler opens the mode's panel, changes the main
 * state, or (for replays and auto fights) goes straight to GoToFightScene. OnFightBegin runs a
 * begin handler, which mostly sends a data query whose callback is GoToFightScene; that method
 * then requests the matching battle state. OnFightEnd runs an end handler that either re-enters
 * the battle in place or sets the ...OnCityLoad flags and calls GoToCityScene. FightType is the
 * state all three stages share, so it must stay unchanged from GoToFight until OnFightEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2
{   
    public class LJUIHelperFight
    {
        public     int                   IsViewPeakedFight = 0; 

        /// <summary>
        /// The end handlers below set these ...OnCityLoad flags just before they send the City
        /// state change. No field named ...OnCityLoad is set back to false anywhere in this class.
        /// </summary>
        public     bool                  IsPvpFightReplayOnCityLoad         = false;

        public     bool                  IsPvpFightAgainOnCityLoad          = false;

        public     bool                  IsPveFightRepeatOnCityLoad         = false;

        public     bool                  IsPveFightAgainOnCityLoad          = false;

        public     bool                  IsExpeditionAgainOnCityLoad        = false;

        public     bool                  IsFubenFightAgainOnCityLoad        = false;

        public     bool                  IsMazeFightAgainOnCityLoad         = false;

        public     bool                  IsPvpPeakedReplayOnCityLoad        = false;

        public     bool                  IsPvpPeakedViewAgainOnCityLoad     = false;

        public     bool                  IsPvpPeakedOpenMainPanel           = false;

        public     bool                  IsPlunderFightAgainOnCityLoad      = false;

        public     bool                  IsPlunderFightReplayOnCityLoad     = false;

        /// <summary>
        /// Read by PveFight when it gets Param1: while true, the fight map panel is skipped and
        /// only mission info opens. PveFight then clears it, so it affects a single call.
        /// </summary>
        public     bool                  IsShortcutMission                  = false;

        public     bool                  IsPlunderFightAutoReplayOnCityLoad = false;

        public     bool                  IsResourceFightAgainOnCityLoad     = false;

        public     bool                  IsResourceFightReplayOnCityLoad    = false;

        public     bool                  IsResourceFightAutoReplayOnCityLoad= false;

        public     LJFighteEndBase       FighteEndBase                      = null;

        public     bool                  IsAllianceFightReplayOnCityLoad    = false;

        public     bool                  IsTestFightWin                     = false;

        public     bool                  IsAllianceWorldFightAginOnCityLoad = false;

        
        /// <summary>
        /// Begin handlers are always called with null. End handlers get the fight end action as a
        /// decimal string, which they parse back with int.Parse. Entry handlers get the caller's
        /// param, which defaults to an empty string.
        /// </summary>
        private delegate bool BattleDelegate(string param);

        public const int MaxFightHeroCount = 5;

        public const int MaxChallengeHeroCount = 3;

        public const int MaxStarCount = 5;

        /// <summary>
        /// Checked by PveFight: this value opens mission info (over the map unless
        /// IsShortcutMission is set); any other value opens only the map.
        /// </summary>
        public const string Param1 = "ShowMissionInfo";

        /// <summary>
        /// Checked by MazeFight: this value skips the maze panel and enters the dungeon battle at
        /// once through GoToFightScene.
        /// </summary>
        public const string Param2 = "ImmediateMazeFight";

        private static LJUIHelperFight _handler = null;

        /// <summary>
        /// The getter creates the instance on first use. Assigning null makes the next get build a
        /// fresh instance with newly filled handler tables and every flag back at its default.
        /// </summary>
        public static LJUIHelperFight Instance
        {
            set { _handler = value; }
            get { return _handler == null ? _handler = new LJUIHelperFight() : _handler; }
        }

        /// <summary>
        /// The key for all three handler tables and for the branches in GoToFightScene. It is set
        /// by GoToFight and GoToAllianceFightRecord.
        /// </summary>
        public LJFightType FightType { get; set; }
        public bool BackToSelectFighter { get; set; }
        public bool IsAllianceRecord { get; set; }

        /// <summary>
        /// Read by PeakedFightBegin: the value 1 sends a peaked fight query first; any other value
        /// enters the scene directly.
        /// </summary>
        public int FightStageNum { get; set; }

        public int AllianceWorldFightVictoryNum { get; set; }

        public int PeakedFightVictoryNum { get; set; }

        public int AllianceFightStageNum { get; set; }
        
        public int AlliancePeakedFightVictoryNum { get; set; }

        public LJDtEveryDayFight.FightType FActivityType { get; set; }

        /// <summary>
        /// Entry table used by GoToFight, keyed by (int)LJFightType. AllianceFight has no entry
        /// here, so GoToFight returns false for it; that fight is started through
        /// GoToAllianceFightRecord instead.
        /// </summary>
        private Dictionary<int, BattleDelegate> dicBattle = new Dictionary<int, BattleDelegate>();
        //进入战斗前predata处理
        private Dictionary<int, BattleDelegate> dicBattleBegin = new Dictionary<int, BattleDelegate>();
        
        //结束战斗回调
        private Dictionary<int, BattleDelegate> dicBattleEnd = new Dictionary<int, BattleDelegate>();

        /// <summary>
        /// Fills all three tables. Registration uses the indexer, so a repeated key would silently
        /// replace the earlier handler rather than throw.
        /// </summary>
        private LJUIHelperFight()
        {
            //---------------------------------------------
            //弹出对应的页面
            //---------------------------------------------
            dicBattle[(int)LJFightType.PveFight]                           = PveFight;
            dicBattle[(int)LJFightType.PvpFight]                           = PvpFight;
            dicBattle[(int)LJFightType.ActivityFgiht]                      = ActivityFgiht;
            dicBattle[(int)LJFightType.ExpeditionFight]                    = ExpeditionFight;
            dicBattle[(int)LJFightType.PvpReplayFight]                     = PvpReplayFight;
            dicBattle[(int)LJFightType.VirtualFight]                       = VirtualFight;
            dicBattle[(int)LJFightType.MazeFight]                          = MazeFight;
            dicBattle[(int)LJFightType.PlunderFight]                       = PlunderFight;
            dicBattle[(int)LJFightType.PlunderReplayFight]                 = PlunderReplayFight;
            dicBattle[(int)LJFightType.PlunderAutoFight]                   = PlunderAutoFight;
            dicBattle[(int)LJFightType.PeakedFight]                        = PeakedFight;
            dicBattle[(int)LJFightType.PeakedReplayFight]                  = PeakedReplayFight;
            dicBattle[(int)LJFightType.PeakedViewFight]                    = PeakedViewFight;
            dicBattle[(int)LJFightType.PvpTestFight]                       = PvpTestFight;
            dicBattle[(int)LJFightType.PvpTestReplayFight]                 = PvpTestReplayFight;
           
            dicBattle[(int)LJFightType.ResourceFight]                      = ResourceFight;
            dicBattle[(int)LJFightType.ResourceReplayFight]                = ResourceReplayFight;
            dicBattle[(int)LJFightType.ResourceAutoFight]                  = ResourceAutoFight;

            dicBattle[(int)LJFightType.AllianceWorldFight]                 = AllianceWorldFight;
            dicBattle[(int)LJFightType.AllianceWorldAutoReplayFight]       = AllianceWorldAutoReplayFight;


            // Only ten types have a begin handler. For replay, auto, virtual, maze and test types,
            // OnFightBegin does nothing but clear the guide event, because their entry handlers
            // already called GoToFightScene.
            dicBattleBegin[(int)LJFightType.PveFight] = PveFightBegin;
            dicBattleBegin[(int)LJFightType.PvpFight] = PvpFightBegin;
            dicBattleBegin[(int)LJFightType.ActivityFgiht] = ActivityFgihtBegin;
            dicBattleBegin[(int)LJFightType.ExpeditionFight] = ExpeditionFightBegin;
            dicBattleBegin[(int)LJFightType.PlunderFight] = PlunderFightBegin;
            dicBattleBegin[(int)LJFightType.PeakedFight] = PeakedFightBegin;
            dicBattleBegin[(int)LJFightType.PeakedViewFight] = PeakedViewFightBegin;
            dicBattleBegin[(int)LJFightType.AllianceFight] = AllianceFightBegin;
            dicBattleBegin[(int)LJFightType.ResourceFight] = ResourceFightBegin;
            dicBattleBegin[(int)LJFightType.AllianceWorldFight] = AllianceWorldFightBegin;

            // Every type in dicBattle has an end handler here, and so does AllianceFight, so
            // OnFightEnd finds a handler for any fight started through this class.
            dicBattleEnd[(int)LJFightType.PveFight]                        = PveFightEnd;
            dicBattleEnd[(int)LJFightType.PvpFight]                        = PvpFightEnd;
            dicBattleEnd[(int)LJFightType.ActivityFgiht]                   = ActivityFgihtEnd;
            dicBattleEnd[(int)LJFightType.ExpeditionFight]                 = ExpeditionFightEnd;
            dicBattleEnd[(int)LJFightType.PvpReplayFight]                  = PvpReplayFightEnd;
            dicBattleEnd[(int)LJFightType.VirtualFight]                    = VirtualFightEnd;
            dicBattleEnd[(int)LJFightType.MazeFight]                       = MazeFightEnd;
            dicBattleEnd[(int)LJFightType.PlunderFight]                    = PlunderFightEnd;
            dicBattleEnd[(int)LJFightType.PlunderReplayFight]              = PlunderReplayFightEnd;
            dicBattleEnd[(int)LJFightType.PlunderAutoFight]                = PlunderAutoFightEnd;

            dicBattleEnd[(int)LJFightType.PeakedFight]                     = PeakedFightEnd;
            dicBattleEnd[(int)LJFightType.PeakedReplayFight]               = PeakedReplayFightEnd;
            dicBattleEnd[(int)LJFightType.PeakedViewFight]                 = PeakedViewFightEnd;
            dicBattleEnd[(int)LJFightType.AllianceFight]                   = AllianceFightEnd;
            dicBattleEnd[(int)LJFightType.PvpTestFight]                    = PvpTestFightEnd;
            dicBattleEnd[(int)LJFightType.PvpTestReplayFight]              = PvpTestReplayFightEnd;

            dicBattleEnd[(int)LJFightType.ResourceFight]                   = ResourceFightEnd;
            dicBattleEnd[(int)LJFightType.ResourceReplayFight]             = ResourceReplayFightEnd;
            dicBattleEnd[(int)LJFightType.ResourceAutoFight]               = ResourceAutoFightEnd;

            dicBattleEnd[(int)LJFightType.AllianceWorldFight] = AllianceWorldFightEnd;
            dicBattleEnd[(int)LJFightType.AllianceWorldAutoReplayFight] = AllianceWorldAutoReplayFightEnd;
        }

        #region pve
        /// <summary>
        /// Returns false and shows nothing while the war function is closed. When it is open, it
        /// returns true after opening panels and tagging the gold change source.
        /// </summary>
        bool PveFight(string param)
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.War))
            {
                // Panels open in order: map first, then mission info on top. With
                // IsShortcutMission true, the map is left out, so mission info appears alone.
                if (param == Param1)
                {
                    if (!IsShortcutMission)
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightMap);

                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMissionInfo, true);
                    IsShortcutMission = false; // reset 
                }
                else
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightMap);
                }

                // Tags later gold changes as campaign spending; GoToCityScene clears this back to
                // an empty string.
                UpsightSDK.Instance.lastGoldChangeType = "- campaign";
                return true;
            }
            return false;
        }
        #endregion

        #region ActivityFgiht
        /// <summary>
        /// Gated by the activity open check rather than a single function type. When open, it shows
        /// the daily fight level panel.
        /// </summary>
        bool ActivityFgiht(string param)
        {
            if (LJHelperCheckOpen.Instance.CheckActivityFunIsOpen())
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIEveryDayFightLevel, true);
                UpsightSDK.Instance.lastGoldChangeType = "- campaign";
                return true;
            }
            return false;
        }
        #endregion

        #region PvpTest
        /// <summary>
        /// Has no open check and always returns true. It refreshes the test arena data, and its
        /// callback GoToFightScene enters PvpBattle, because PvpTestFight is in that branch.
        /// </summary>
        bool PvpTestFight(string strParam)
        {
            LJDtTestArena.QPTestArena QPTAdata = new LJDtTestArena.QPTestArena();
            QPTAdata.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, GoToFightScene, QPTAdata));

            return true;
        }

        /// <summary>
        /// Same path as PvpTestFight but queries the test arena record, so GoToFightScene enters
        /// PvpBattle to play the record back.
        /// </summary>
        bool PvpTestReplayFight(string strParam)
        {
            LJDtTestArena.QPTestArenaRecord recordData = new LJDtTestArena.QPTestArenaRecord();
            recordData.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, GoToFightScene, recordData));

            return true;
        }
        #endregion

        #region Pvp
        /// <summary>
        /// Returns false when the arena is closed, and also when the resource update for that
        /// priority is not finished. In the second case it shows the update panel instead of the
        /// arena.
        /// </summary>
        bool PvpFight(string param)
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.Arena))
            {
                // Returning false here tells the caller that no fight panel was opened, even
                // though a panel did appear.
                if(!LJGame.Instance.ResUpdateManager.IsPriorityDone(4))
                {
                   LJGame.Instance.ResUpdateManager.ShowUpdatePanelWithPriority(4);
                    return false; 
                }


                // "1" (the city's arena building) opens the arena home over a full back and "2"
                // (fight again) opens it plainly; any other value opens nothing but still returns
                // true.
                if (param == "1")
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaMain, true, false, true);
                }
                if (param == "2")
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaMain, true);
                }

                return true;
            }
            return false;
        }
        #endregion  
        #region coin
        /// <summary>
        /// Has no open check and always returns true. It opens the exclusive equipment panel
        /// through a UI message, modal with a blurred background and not closing by itself; the
        /// fight itself starts later through PlunderFightBegin.
        /// </summary>
        bool PlunderFight(string param)
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg() { IsModel = true, IsCloseAuto = false, IsShowBlurBg = true };
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveEquip, arg));

            return true;
        }
        /// <summary>
        /// Replays go straight to GoToFightScene, which maps this type to the PlunderBattle state;
        /// no begin handler runs for it.
        /// </summary>
        bool PlunderReplayFight(string param)
        {
            GoToFightScene(null);

            return true;
        }
        bool PlunderAutoFight(string param)
        {
            GoToFightScene(null);

            return true;
        }

        /// <summary>
        /// When resource war is open, it shows the status panel through a UI message (non-modal, no
        /// blur) and then the plunder map. Otherwise it returns false and shows nothing.
        /// </summary>
        bool ResourceFight(string param)
        {
            if(LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ResourceWar))
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg() { IsModel = false, IsCloseAuto = false, IsShowBlurBg = false };
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPlunderStatus, arg));

                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderMap, false);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Replay and auto resource fights skip the map and go straight to GoToFightScene, which
        /// requests ResourceBattle.
        /// </summary>
        bool ResourceReplayFight(string param)
        {
            GoToFightScene(null);

            return true;
        }
        bool ResourceAutoFight(string param)
        {
            GoToFightScene(null);
            return true;
        }
        
        #endregion
        #region peak
        /// <summary>
        /// Shares the Arena open check with PvpFight but has no resource update check before
        /// opening the peakedness arena main panel.
        /// </summary>
        bool PeakedFight(string param)
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.Arena))
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaMain, true);
                return true;
            }
            return false;
        }
        #endregion
        #region Expedition
        /// <summary>
        /// Unlike most entry handlers, it changes the main state itself, to ExpeditionBattle. When
        /// OnFightBegin later runs, the query callback GoToFightScene calls BattleBegin on the
        /// running expedition battle.
        /// </summary>
        bool ExpeditionFight(string param)
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.BurnExpedition))
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExpeditionMain);
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessTeamMember);

                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.ExpeditionBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);

                UpsightSDK.Instance.lastGoldChangeType = "- campaign";
                return true;
            }
            return false;
        }
        #endregion
        #region Fight
        /// <summary>
        /// Replay and view fights need no setup, so they go straight to GoToFightScene, which
        /// requests PvpBattle for all three.
        /// </summary>
        bool PvpReplayFight(string param)
        {
            GoToFightScene(null);
            return true;
        }

        bool PeakedReplayFight(string param)
        {
            GoToFightScene(null);
            return true;
        }

        bool PeakedViewFight(string param)
        {
            GoToFightScene(null);
            return true;
        }
        #endregion

        /// <summary>
        /// Has no open check and no begin handler; GoToFightScene requests VirtualBattle directly.
        /// </summary>
        bool VirtualFight(string param)
        {
            GoToFightScene(null);
            return true;
        }

        #region MazeFight
        /// <summary>
        /// When the labyrinth is closed, it returns false. With Param2 it enters DungeonsBattle at
        /// once; with any other value it opens the maze main panel.
        /// </summary>
        bool MazeFight(string param)
        {
            if(LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.CharLabyrinth))
            {
                if (param == Param2)
                {
                    GoToFightScene(null);
                }
                else
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeMain, true);
                }
                UpsightSDK.Instance.lastGoldChangeType = "- campaign";
                return true;
            }
            return false;
        }
        #endregion
        
        #region Peaked
        /// <summary>
        /// Hides the alliance begin panel and then picks a panel by battle state. Enroll and Match
        /// show the battle begin panel; Prepare and Fight show the battle main panel. Any other
        /// state shows nothing, yet the method still returns true.
        /// </summary>
        bool AllianceWorldFight(string param)
        {
            if(LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.AllianceWorld))
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceBegin);
                switch (LJUIDataAllianceBattle.Instance.BattleState)
                {
                    case LJAllianceWorldStateTypeEnum.Enroll:
                    case LJAllianceWorldStateTypeEnum.Match:
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleBegin, true, false, true);
                        break;
                    case LJAllianceWorldStateTypeEnum.Prepare:
                    case LJAllianceWorldStateTypeEnum.Fight:
                        LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleMain, true);
                        break;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Auto replays go straight to GoToFightScene, which requests AllianceWorldBattle.
        /// </summary>
        bool AllianceWorldAutoReplayFight(string param)
        {
            GoToFightScene(null);
            return true;
        }
        #endregion

        /// <summary>
        /// FightType is assigned before the lookup, so it changes even when no handler exists and
        /// false is returned. The return value is whatever the entry handler reports, usually
        /// whether the mode was open.
        /// </summary>
        public bool GoToFight(LJFightType fightType, string param = "")
        {
            FightType = fightType;
            BattleDelegate battle = null;
            // A missing key and a null handler both fall through to false.
            if (dicBattle.TryGetValue((int)FightType, out battle))
            {
                if (battle != null)
                {
                    return battle(param);
                }
            }

            return false;
        }

        #region PVEFightBegin
        /// <summary>
        /// Builds the PVE begin request from the current map and mission, the fight heroes and the
        /// two selected props. Its callback GoToFightScene then requests PveBattle.
        /// </summary>
        bool PveFightBegin(string strParam)
        {
            // Casting to ushort keeps only the low 16 bits in the default unchecked context; for
            // example, 65536 becomes 0.
            ushort mapId = (ushort)LJMapManager.Instance.GetCurMapId();
            ushort missionId = (ushort)LJMapManager.Instance.GetCurMissionId();

            // When the mission does not belong to the current map, the map id is taken from the
            // mission table. If the mission has no table entry, the current map id is kept.
            if (!LJMapManager.Instance.CheckMapHasMission(mapId, missionId))
            {
                var missionTab = LJMapManager.Instance.GetMissionTab(missionId);
                if (missionTab != null)
                {
                    mapId = (ushort)missionTab.MapId;//这关作为教学关卡出现了
                }
            }

            // Analytics start event named "battle" plus the mission id; for example, mission 12
            // gives "battle12".
            LJTalkingDataShareSdkScript.Instance.OnBegin("battle" + missionId);
            LJDtPVEFight.QPBegin qpBegin     = new LJDtPVEFight.QPBegin();
            qpBegin.MapId       = mapId;
            qpBegin.MissionId   = missionId;
            // Friends is always sent as an empty list from here.
            qpBegin.Friends     = new List<LJPveFriend>();
            qpBegin.HeroIds     = LJPlayerSetting.Instance.GetFightHeros();

            qpBegin.Props1Id = LJUIDataProps.Instance.CurSelectProp1ItemId;
            qpBegin.Props2Id = LJUIDataProps.Instance.CurSelectProp2ItemId;
            qpBegin.Refresh  = true;

            // Refresh is set so the data layer issues the request. The scene change happens only
            // when GoToFightScene is called back.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPVEFight, GoToFightScene, qpBegin));
            return true;
        }
        #endregion

        #region PvpFightBegin
        /// <summary>
        /// Sends the chosen enemy's id and rank, taken from arena UI data, with the player's fight
        /// heroes. GoToFightScene then sets IsNeedRefreshArena and requests PvpBattle.
        /// </summary>
        bool PvpFightBegin(string strParam)
        {
            LJTalkingDataShareSdkScript.Instance.OnBegin("PvPBattle");

            LJDtArena.QPArenaFight qpFight = new LJDtArena.QPArenaFight();
            qpFight.CharId = LJUIDataArena.Instance.CurEnemyPlayerId;
            qpFight.CharRank = LJUIDataArena.Instance.CurEnemyPlayerRank;
            qpFight.MyFightHeroId = LJPlayerSetting.Instance.GetFightHeros();
            qpFight.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtArena, GoToFightScene, qpFight));
            return true;
        }
        #endregion
        #region ActivityFgiht
        /// <summary>
        /// Reads the clicked activity and level from daily UI data. clickActivityIndex and
        /// clickLevelIndex must both point at existing entries before this runs, or the lookups
        /// fail.
        /// </summary>
        bool ActivityFgihtBegin(string strParam)
        {
            ActivityUIData activityData = LJUIDataEveryday.Instance.activities[LJUIDataEveryday.Instance.clickActivityIndex];
            LJDtPVEFight.QPActivityFightBegin qpFight = new LJDtPVEFight.QPActivityFightBegin();
            qpFight.Friends             = new List<LJPveFriend>();
            qpFight.HeroIds             = LJPlayerSetting.Instance.GetFightHeros();


            qpFight.Props1Id = LJUIDataProps.Instance.CurSelectProp1ItemId;
            qpFight.Props2Id = LJUIDataProps.Instance.CurSelectProp2ItemId;

            qpFight.FightType           = activityData.ActivityType;
            qpFight.Level               = LJUIDataEveryday.Instance.clickLevelIndex;


            // The level index is cast to FightLevel to pick the level whose mission id is sent;
            // the same id names the analytics event below.
            ushort chanllengeMission = (ushort)(activityData.Levels[(FightLevel)LJUIDataEveryday.Instance.clickLevelIndex].MissionId);

            qpFight.MissionId          = chanllengeMission;
            qpFight.Refresh            = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPVEFight, GoToFightScene, qpFight));
            // This analytics event starts with a capital "Battle", unlike the "battle" name used
            // by PveFightBegin, so the two show up as separate event names.
            LJTalkingDataShareSdkScript.Instance.OnBegin("Battle" + chanllengeMission);

            return true;
        }
        #endregion
        #region ExpeditionFight
        /// <summary>
        /// Sends the lineup and props. The callback reaches GoToFightScene, whose ExpeditionFight
        /// branch calls BattleBegin on the current battle when it is an LJExpeditionBattle.
        /// </summary>
        bool ExpeditionFightBegin(string strParam)
        {
            LJDtExpedition.QPExpeditionFight qpFight   = new LJDtExpedition.QPExpeditionFight();
            qpFight.LineupHeroIds = LJPlayerSetting.Instance.GetFightHeros();
            qpFight.Props1Id            = LJUIDataProps.Instance.CurSelectProp1ItemId;
            qpFight.Props2Id            = LJUIDataProps.Instance.CurSelectProp2ItemId;
            qpFight.Refresh             = true;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton, GoToFightScene, qpFight));
            return true;
        }
        #endregion

        #region AllianceFightBegin
        /// <summary>
        /// Built like the PVE begin, but without the mission-to-map correction. The callback routes
        /// AllianceFight to PveBattle in GoToFightScene.
        /// </summary>
        bool AllianceFightBegin(string strParam)
        {
            ushort mapId = (ushort)LJMapManager.Instance.GetCurMapId();
            ushort missionId = (ushort)LJMapManager.Instance.GetCurMissionId();
            
            LJDtAllianceTuitu.QPAllianceTuituFightBegin qpBegin = new LJDtAllianceTuitu.QPAllianceTuituFightBegin();
            qpBegin.MapId = mapId;
            qpBegin.MissionId = missionId;
            qpBegin.Friends = new List<LJPveFriend>();
            qpBegin.LineupHeroIds = LJPlayerSetting.Instance.GetFightHeros();

            qpBegin.Props1Id = LJUIDataProps.Instance.CurSelectProp1ItemId;
            qpBegin.Props2Id = LJUIDataProps.Instance.CurSelectProp2ItemId;
            qpBegin.Refresh = true;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, GoToFightScene, qpBegin));
            return true;
        }
       
        #endregion

        #region AllianceWorldFightBegin
        /// <summary>
        /// Sends only the target character id from alliance battle UI data; Refresh is not set on
        /// this query.
        /// </summary>
        bool AllianceWorldFightBegin(string strParam)
        {
            LJDtAllianceBattle.QPAllianceBattleFightPrepare data = new LJDtAllianceBattle.QPAllianceBattleFightPrepare();
            data.charId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, GoToFightScene, data));
            return true;
        }
        #endregion

        #region PlunderFightBegin
        /// <summary>
        /// Copies the target, slot, chip id and auto flag from exclusive equipment UI data, and
        /// wraps the lineup in a new LJFightPrepareBase.
        /// </summary>
        bool PlunderFightBegin(string strParam)
        {
            LJTalkingDataShareSdkScript.Instance.OnBegin("LveDuo");

            LJDtPlunder.QPExclusiveRob data = new LJDtPlunder.QPExclusiveRob();
            data.CharId = LJUIDataExclusiveEquip.Instance.CharId;
            data.CharRank = LJUIDataExclusiveEquip.Instance.CharRank;
            data.Index = LJUIDataExclusiveEquip.Instance.Index;
            data.IsAutoWar = LJUIDataExclusiveEquip.Instance.IsAutoWar;
            data.MaterialChipId = LJUIDataExclusiveEquip.Instance.MaterialChipId;
            data.FightPrepareBase = new LJFightPrepareBase();
            data.FightPrepareBase.LineupHeroIds = LJPlayerSetting.Instance.GetFightHeros();
            data.Refresh = true;
            // Auto war skips the battle scene: GoToFightResult shows the win or loss panel from
            // the query result. Manual war enters PlunderBattle through GoToFightScene.
            if (LJUIDataExclusiveEquip.Instance.IsAutoWar)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, GoToFightResult, data));
            }
            else
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, GoToFightScene, data));
            }
            return true;
        }
        #endregion

        #region ResourceBegin
        /// <summary>
        /// Sends no query. It resets fight UI data, hides the plunder status and main panels, and
        /// requests ResourceBattle directly.
        /// </summary>
        bool ResourceFightBegin(string strParam)
        {
            LJTalkingDataShareSdkScript.Instance.OnBegin("ResourceWar");

            LJUIDataFight.Instance.Reset();

            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderStatus);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPlunderMain);

            // The same three types that GoToFightScene sends to ResourceBattle; through
            // OnFightBegin this handler is reached only for ResourceFight.
            if (FightType == LJFightType.ResourceFight ||
                FightType == LJFightType.ResourceReplayFight ||
                FightType == LJFightType.ResourceAutoFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.ResourceBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            return true;
        }
        #endregion
        #region PeakedFightBegin
        /// <summary>
        /// Example: FightStageNum 1 sends the peaked fight query for CurPeakRecordIndex and enters
        /// the scene from its callback; FightStageNum 2 enters PvpBattle at once without a query.
        /// </summary>
        bool PeakedFightBegin(string strParam)
        {
            if (FightStageNum == 1)
            {
                LJDtPeakedNessArena.OPPeakedFight qpFight = new LJDtPeakedNessArena.OPPeakedFight();
                qpFight.Index = LJUIDataArena.Instance.CurPeakRecordIndex;
                qpFight.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, GoToFightScene, qpFight));
            }
            else
            {
                GoToFightScene(null);
            }
            return true;
        }
        #endregion
        #region PeakedViewFightBegin
        /// <summary>
        /// View fights need no query, so the scene is entered immediately.
        /// </summary>
        bool PeakedViewFightBegin(string strParam)
        {
            GoToFightScene(null);
            return true;
        }
        #endregion

        /// <summary>
        /// Dispatches the begin handler for the current FightType with a null param. Types without
        /// one do nothing here apart from the guide step below.
        /// </summary>
        public void OnFightBegin()
        {
            BattleDelegate battle = null;
            if (dicBattleBegin.TryGetValue((int)FightType, out battle))
            {
                if (battle != null)
                {
                    battle(null);
                }
            }
            // Runs whether or not a handler was found, so any current guide event is always
            // cleared when a fight begins.
            Singleton<LJGuideEventManager>.GetSingleton.ClearNowGuideEvnet();
        }

        /// <summary>
        /// Callback for auto plunder only. Data of any other type is ignored, and no battle state
        /// is requested.
        /// </summary>
        void GoToFightResult(LJData data)
        {
            if (data is LJDtPlunder)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExclusiveFight);

                LJDtPlunder qp = data as LJDtPlunder;
                if (qp.FightEndResult.WarResult == LJWarResult.Success)
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg() { IsModel = false, IsCloseAuto = false };
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveFightSucceed, arg));


                    // On success, the clicked fragment's robable entry gets the current server
                    // time as its refresh time. Nothing changes when that fragment id has no
                    // entry.
                    if (LJUIDataExclusiveEquip.Instance.RobableInfos.ContainsKey(LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId))
                    {
                        LJUIDataExclusiveEquip.PlunderRobable plunderRobable = LJUIDataExclusiveEquip.Instance.RobableInfos[LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId];
                        plunderRobable.RefreshTime = LJTime.ServerTime;
                    }
                }
                else
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg() { IsModel = false, IsCloseAuto = false };
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveFightFail, arg));
                }
            }
        }

        #region PveFightEnd
        /// <summary>
        /// Parses the action back from the string built by OnFightEnd; a non-numeric string would
        /// make int.Parse throw.
        /// </summary>
        bool PveFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            
            // The next-map check runs before the flags are set and before leaving for the city.
            LJMapManager.Instance.CheckIsGoToNextMap();

            // Repeat and fight again set separate flags. Any other action just returns to the
            // city.
            if (fightEndAction == LJFightEndAction.PveFightRepeat)
            {
                IsPveFightRepeatOnCityLoad = true;
            }
            if (fightEndAction == LJFightEndAction.FightAgain)
            {
                IsPveFightAgainOnCityLoad = true;
            }
           

            GoToCityScene();
            return true;
        }
        #endregion
        #region ActivityFgihtEnd
        /// <summary>
        /// Both FightAgain and PveFightRepeat set the same daily fight flag; every action ends in
        /// the city.
        /// </summary>
        bool ActivityFgihtEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.FightAgain || fightEndAction == LJFightEndAction.PveFightRepeat)
            {
                IsFubenFightAgainOnCityLoad = true;
            }

            GoToCityScene();
            return true;
        }
        #endregion

        #region PvpFightEnd
        /// <summary>
        /// PvpFightReplay stays in battle and re-enters it. If no PvP battle instance exists,
        /// nothing happens and the scene is left as it is.
        /// </summary>
        bool PvpFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.PvpFightReplay)
            {
                if (LJMSPvpBattle.instance != null)
                {
                    LJMSPvpBattle.instance.AgainEnter();
                }
            }
            else
            {
                // Only FightAgain sets a flag; every action other than replay returns to the city.
                if (fightEndAction == LJFightEndAction.FightAgain)
                {
                    IsPvpFightAgainOnCityLoad = true;
                }

                GoToCityScene();
            }
            return true;
        }
        #endregion
        #region PvpTestFightEnd
        /// <summary>
        /// PvpTestFightAgain first refreshes test arena data and re-enters from the query callback.
        /// PvpTestFightReplay re-enters at once. FightAgain returns to the city without setting a
        /// flag. Any other action does nothing.
        /// </summary>
        bool PvpTestFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.PvpTestFightAgain)
            {
                LJDtTestArena.QPTestArena QPTAdata = new LJDtTestArena.QPTestArena();
                QPTAdata.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, EnterPvpBattle, QPTAdata));
            }
            else if (fightEndAction == LJFightEndAction.FightAgain)
            {
                GoToCityScene();
            }
            else if (fightEndAction == LJFightEndAction.PvpTestFightReplay)
            {
                EnterPvpBattle(null);
            }
            return true;
        }

        /// <summary>
        /// Same as the test fight end without the "again" branch; only FightAgain leaves for the
        /// city.
        /// </summary>
        bool PvpTestReplayFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.FightAgain)
            {
                GoToCityScene();
            }
            else if (fightEndAction == LJFightEndAction.PvpTestFightReplay)
            {
                EnterPvpBattle(null);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Same branches as PvpFightEnd: replay re-enters in place, FightAgain flags a new arena
        /// fight, and everything else goes to the city.
        /// </summary>
        bool PvpReplayFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.PvpFightReplay)
            {
                if (LJMSPvpBattle.instance != null)
                {
                    LJMSPvpBattle.instance.AgainEnter();
                }
            }
            else
            {
                if (fightEndAction == LJFightEndAction.FightAgain)
                {
                    IsPvpFightAgainOnCityLoad = true;
                }
                GoToCityScene();
            }
            return true;
        }

        #region PeakedFightEnd
        /// <summary>
        /// PeakedAgain re-enters in place. Otherwise PeakedReplayFight and FightAgain set their own
        /// flags, and every remaining action returns to the city.
        /// </summary>
        bool PeakedFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.PeakedAgain)
            {
                if (LJMSPvpBattle.instance != null)
                {
                    LJMSPvpBattle.instance.AgainEnter();
                }
               
            }
            else
            {
                if (fightEndAction == LJFightEndAction.PeakedReplayFight)
                {
                    IsPvpPeakedReplayOnCityLoad = true;
                }
                if (fightEndAction == LJFightEndAction.FightAgain)
                {
                    IsPvpPeakedOpenMainPanel = true;
                }

                GoToCityScene();
            }
            return true;
        }

        /// <summary>
        /// Same branches as PeakedFightEnd, so a finished replay offers the same follow-up actions
        /// as a live peaked fight.
        /// </summary>
        bool PeakedReplayFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.PeakedAgain)
            {
                if (LJMSPvpBattle.instance != null)
                {
                    LJMSPvpBattle.instance.AgainEnter();
                }
               
            }
            else
            {
                if (fightEndAction == LJFightEndAction.PeakedReplayFight)
                {
                    IsPvpPeakedReplayOnCityLoad = true;
                }
                if (fightEndAction == LJFightEndAction.FightAgain)
                {
                    IsPvpPeakedOpenMainPanel = true;
                }
                GoToCityScene();
            }
            return true;
        }

        /// <summary>
        /// Always returns to the city; FightAgain also flags another view on arrival.
        /// </summary>
        bool PeakedViewFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.FightAgain)
            {
                IsPvpPeakedViewAgainOnCityLoad = true;
            }
            GoToCityScene();
            return true;
        }
        #endregion

        #region ExpeditionFightEnd
        /// <summary>
        /// Always returns to the city; FightAgain also flags another expedition on arrival.
        /// </summary>
        bool ExpeditionFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.FightAgain)
            {
                IsExpeditionAgainOnCityLoad = true;

            }
            GoToCityScene();
           
            return true;
        }
        #endregion

        #region VirtualFightEnd
        /// <summary>
        /// Ignores the action and always returns to the city.
        /// </summary>
        bool VirtualFightEnd(string strParam)
        {
            GoToCityScene();
            return true;
        }
        #endregion

        #region MazeFightEnd
        /// <summary>
        /// StayCity sets the maze flag and leaves for the city. FightAgain reloads the dungeon
        /// scene in place when the current battle is an LJDungeonsBattle. Any other action does
        /// nothing.
        /// </summary>
        bool MazeFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.StayCity)
            {
                IsMazeFightAgainOnCityLoad = true;
                GoToCityScene();
            }
            else if (fightEndAction == LJFightEndAction.FightAgain)
            {
                LJDungeonsBattle battle = LJBattle.Instance as LJDungeonsBattle;
                if(battle != null)
                    battle.BattleReLoadScene();
            }
            return true;
        }
        #endregion

        #region PlunderFightEnd
        /// <summary>
        /// PlunderFightRepeat and PlunderFightAgain both set IsPlunderFightAgainOnCityLoad. Every
        /// action ends in the city, including ones that set no flag.
        /// </summary>
        bool PlunderFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.PlunderFightRepeat)
            {
                IsPlunderFightAgainOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderFightReplay)
            {
                IsPlunderFightReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderAutoFightReplay)
            {
                IsPlunderFightAutoReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderFightAgain)
            {
                IsPlunderFightAgainOnCityLoad = true;
            }

            GoToCityScene();
            return true;
        }

        /// <summary>
        /// Same mapping as PlunderFightEnd, so manual, replay and auto plunder fights leave the
        /// same flags.
        /// </summary>
        bool PlunderReplayFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.PlunderFightRepeat)
            {
                IsPlunderFightAgainOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderFightReplay)
            {
                IsPlunderFightReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderAutoFightReplay)
            {
                IsPlunderFightAutoReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderFightAgain)
            {
                IsPlunderFightAgainOnCityLoad = true;
            }

            GoToCityScene();
            return true;
        }

        /// <summary>
        /// Identical mapping again; only FightType decides which of the three runs.
        /// </summary>
        bool PlunderAutoFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.PlunderFightRepeat)
            {
                IsPlunderFightAgainOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderFightReplay)
            {
                IsPlunderFightReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderAutoFightReplay)
            {
                IsPlunderFightAutoReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.PlunderFightAgain)
            {
                IsPlunderFightAgainOnCityLoad = true;
            }

            GoToCityScene();
            return true;
        }

        #endregion

        /// <summary>
        /// ResourceFight and ResourceFightAgain both set IsResourceFightAgainOnCityLoad. Every
        /// action returns to the city.
        /// </summary>
        bool ResourceFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));

            if (fightEndAction == LJFightEndAction.ResourceFight)
            {
                IsResourceFightAgainOnCityLoad = true;
            }
            if (fightEndAction == LJFightEndAction.ResourceFightReplay)
            {
                IsResourceFightReplayOnCityLoad = true;
            }
            if (fightEndAction == LJFightEndAction.ResourceFightAgain)
            {
                IsResourceFightAgainOnCityLoad = true;
            }


            GoToCityScene();
            return true;
        }

        /// <summary>
        /// Same mapping as ResourceFightEnd.
        /// </summary>
        bool ResourceReplayFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.ResourceFight)
            {
                IsResourceFightAgainOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.ResourceFightReplay)
            {
                IsResourceFightReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.ResourceFightAgain)
            {
                IsResourceFightAgainOnCityLoad = true;
            }

            GoToCityScene();
            return true;
        }

        /// <summary>
        /// Same mapping as ResourceFightEnd.
        /// </summary>
        bool ResourceAutoFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.ResourceFight)
            {
                IsResourceFightAgainOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.ResourceFightReplay)
            {
                IsResourceFightReplayOnCityLoad = true;
            }

            if (fightEndAction == LJFightEndAction.ResourceFightAgain)
            {
                IsResourceFightAgainOnCityLoad = true;
            }

            GoToCityScene();
            return true;
        }

        /// <summary>
        /// Ignores the action: it always flags the alliance replay and returns to the city.
        /// </summary>
        bool AllianceFightEnd(string strParam)
        {
            IsAllianceFightReplayOnCityLoad = true;
            GoToCityScene();
            return true;
        }

        /// <summary>
        /// AllianceWorldFightAgain re-enters the alliance world battle in place when an instance
        /// exists. FightAgain flags a new fight and returns to the city. Any other action does
        /// nothing.
        /// </summary>
        bool AllianceWorldFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.AllianceWorldFightAgain)
            {

                if (LJMSAllianceWorldBattle.instance != null)
                {
                    LJMSAllianceWorldBattle.instance.AgainEnter();
                }
            }
            else if (fightEndAction == LJFightEndAction.FightAgain)
            {
                IsAllianceWorldFightAginOnCityLoad = true;
                GoToCityScene();
            }
            return true;
        }
        /// <summary>
        /// Like AllianceWorldFightEnd, but in-place re-entry is triggered by
        /// AllianceWorldReplayAgin.
        /// </summary>
        bool AllianceWorldAutoReplayFightEnd(string strParam)
        {
            LJFightEndAction fightEndAction = (LJFightEndAction)(int.Parse(strParam));
            if (fightEndAction == LJFightEndAction.AllianceWorldReplayAgin)
            {
                if (LJMSAllianceWorldBattle.instance != null)
                {
                    LJMSAllianceWorldBattle.instance.AgainEnter();
                }
            }
            else if (fightEndAction == LJFightEndAction.FightAgain)
            {
                IsAllianceWorldFightAginOnCityLoad = true;
                GoToCityScene();
            }
            return true;
        }

        /// <summary>
        /// Shaped as a query callback so it can follow the test arena refresh; the data argument is
        /// not read.
        /// </summary>
        void EnterPvpBattle(LJData data)
        {
            if (LJMSPvpBattle.instance != null)
            {
                LJMSPvpBattle.instance.AgainEnter();
            }
        }

        /// <summary>
        /// The end handlers read FightType, so it must still hold the type set when the fight
        /// started.
        /// </summary>
        public void OnFightEnd(LJFightEndAction fightEndAction)
        {
            // Camera shake and free rotation are turned off before any handler runs, whether the
            // fight then re-enters in place or leaves for the city.
            LJBhvKeepFollow.IsEnableBattleCameraShake = false;
            LJBhvKeepFollow.IsCanFreeRotateCamera     = false;

            BattleDelegate battle = null;
            if (dicBattleEnd.TryGetValue((int)FightType, out battle))
            {
                if (battle != null)
                {
                    // The enum travels as text. For example, an action whose value is 3 is sent as
                    // "3", and the handler's int.Parse and cast turn it back into the same action.
                    battle(((int)fightEndAction).ToString());
                }
            }
        }

        #region GoToAllianceFightRecord
        /// <summary>
        /// Starts an alliance record fight without GoToFight or a query. It sets AllianceFight and
        /// IsAllianceRecord, resets fight UI data, and requests PveBattle directly; the fight later
        /// ends through AllianceFightEnd.
        /// </summary>
        public void GoToAllianceFightRecord()
        {
            FightType = LJFightType.AllianceFight;
            IsAllianceRecord = true;
            LJUIDataFight.Instance.Reset();

            LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
            MsgMainChangeState.NextState = MainStateEnum.PveBattle;
            LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
        }
        #endregion

        /// <summary>
        /// Query callbacks and direct callers all end here. The target state is chosen from
        /// FightType alone, and a type outside every branch requests no state.
        /// </summary>
        void GoToFightScene(LJData data)
        {
            // Clears the record flag set by GoToAllianceFightRecord, so a normal alliance fight
            // entering through here is not treated as a record.
            IsAllianceRecord = false;

            // Fight UI data is reset before every state change, so nothing from the previous fight
            // carries over.
            LJUIDataFight.Instance.Reset();
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaPlayerInfo);
            // Daily activity fights use the PVE battle state too.
            if (FightType == LJFightType.PveFight || Instance.FightType == LJFightType.ActivityFgiht
                || FightType == LJFightType.AllianceFight)//联盟战斗也走pve
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.PveBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }

            // Only a live arena fight asks for the arena to refresh afterwards; replays and test
            // fights below do not.
            if (FightType == LJFightType.PvpFight)
            {
                LJUIDataArena.Instance.IsNeedRefreshArena = true;

                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.PvpBattle;

                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            if (FightType == LJFightType.PvpReplayFight || FightType == LJFightType.PvpTestFight 
                || FightType==LJFightType.PvpTestReplayFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.PvpBattle;

                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            // Expedition sends no state change here, because ExpeditionFight already requested
            // ExpeditionBattle. It only starts the battle when the current battle is an
            // LJExpeditionBattle.
            if (FightType == LJFightType.ExpeditionFight)
            {
                LJExpeditionBattle battle = LJBattle.Instance as LJExpeditionBattle;
                if (battle != null)
                {
                    battle.BattleBegin();
                }
            }
            if (FightType == LJFightType.VirtualFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.VirtualBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }

            if (FightType == LJFightType.MazeFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.DungeonsBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            if (FightType == LJFightType.PeakedFight || FightType == LJFightType.PeakedReplayFight || FightType == LJFightType.PeakedViewFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.PvpBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            // Runs for every fight type: when the guide asks for a city reset, the main UI panel
            // is hidden.
            if(Singleton<LJGuideEventManager>.GetSingleton.checkResetCityGuide())
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMain));
            }

            // Manual plunder uses the same PlunderBattle state as replay and auto plunder below.
            if (FightType == LJFightType.PlunderFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.PlunderBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }

            if (FightType == LJFightType.PlunderReplayFight || FightType == LJFightType.PlunderAutoFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.PlunderBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            if(FightType == LJFightType.ResourceFight ||
                FightType == LJFightType.ResourceReplayFight ||
                FightType== LJFightType.ResourceAutoFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.ResourceBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
            if (FightType == LJFightType.AllianceWorldFight || FightType == LJFightType.AllianceWorldAutoReplayFight)
            {
                LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
                MsgMainChangeState.NextState = MainStateEnum.AllianceWorldBattle;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);
            }
        }
        /// <summary>
        /// Hides fight-related panels before the City state is requested, so none of them stays
        /// open over the city. The flags set by the end handlers are already in place by then.
        /// </summary>
        void GoToCityScene()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightMap);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightSelect);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEveryDayFight);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEveryDayFightLevel);

            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaRecord);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakedNessFightRecord);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAward);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEveryDayFightLevel);

            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightWin);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEveryDayFight);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaFight);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaFightResult);

            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdHelp);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEveryDayFightLevel);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExpeditionWin);

            // The only place in this class that requests the City state.
            LJMsgMainChangeState MsgMainChangeState = new LJMsgMainChangeState();
            MsgMainChangeState.NextState = MainStateEnum.City;
            LJGame.Instance.SendMessage(this, MsgTarget.Main, MsgMainChangeState);

            // Clears the campaign tag set by the entry handlers, so gold changes in the city are
            // not counted as campaign spending.
            UpsightSDK.Instance.lastGoldChangeType = "";
        }

    }
}
