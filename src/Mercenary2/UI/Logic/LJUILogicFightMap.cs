/*
 * Runs the fight map screen. Initial subscribes to panel messages and to player data changes,
 * loads the click sound and queries player data so the team level is known. Showing the panel
 * prepares the map manager, swaps to the map camera, registers 3D click handlers and may show a
 * once-per-map hint or level warning; hiding undoes the camera and click setup, and destroying
 * also releases the map and the sound. Arrow and tab handlers block UI input, move the map
 * manager, then call SyncInfo, which copies map state into LJUIDataMap and pushes it to the panel;
 * OnMapLoaded unblocks input. Clicks on 3D objects open the chest, mission or alliance boss
 * panels.
 */
using System.Collections.Generic;

using UnityEngine;


using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.CameraManager;

using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Logic.Map;



namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicFightMap : LJUILogic
    {

        /// <summary>
        /// Typed view of Panel, set in Initial and used by SyncInfo.
        /// </summary>
        LJUIPanelFightMap _panel;
        /// <summary>
        /// Team level cache; it is refreshed from playerMe before each level check when player data
        /// is available.
        /// </summary>
        int _teamLevel;
        /// <summary>
        /// Stays null until OnDataQuery receives the player data.
        /// </summary>
        LJDtPlayerMe playerMe;

        /// <summary>
        /// PlayerPrefs key prefixes, joined with "_" and the character id. Each key stores the
        /// highest new map id already announced. Example: if 5 is stored and map 6 opens, the
        /// prompt shows and 6 is stored; reopening with 6 shows nothing more.
        /// </summary>
        private string newMapFlag = "newMapFlag";
        private string notEnoughLevelFlag = "notEnoughLevelFlag";

        /// <summary>
        /// Created and loaded in Initial, played on each mission click and unloaded on destroy.
        /// </summary>
        LJSound _sound;
        public LJUILogicFightMap(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // Assumes this logic is only paired with an LJUIPanelFightMap.
                _panel = (LJUIPanelFightMap)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                //监听数据改变
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange)
                );
				
				// The sound is loaded once here rather than per click, so Play in OnClick only
				// replays it.
				_sound = new LJSound();
				_sound.Load( 170026, null );

                // The query result arrives in OnDataQuery, which fills playerMe and _teamLevel.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
            new LJDtPlayer.QPBase()));
                return true;
            }
            return false;
        }
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {
                        // Passing false turns the map UI state on and tells the top menu callback
                        // false, the same as PanelSwitchTop.
                        SetTopMenuState(false);
                        // The loaded handle is set before Prepare, so OnMapLoaded is called for
                        // this load to unblock input and sync the panel.
                        LJMapManager.Instance.SetLoadedHandle(OnMapLoaded);
                        LJMapManager.Instance.Prepare();
                        LJCameraManager.Instance.SetVisible("MapCamera", true);
                        LJCameraManager.Instance.SetVisible("CityMainCamera", false);
                        // Both handlers go on the map camera; PanelHide removes exactly this pair.
                        LJCameraManager.Instance.Register3DUIClickEvent("MapCamera", Singleton<LJGuideEventManager>.GetSingleton.OnClick);//新引导，消耗模式
                        LJCameraManager.Instance.Register3DUIClickEvent("MapCamera", OnClick);

                        // Applies only to a nonzero new map id below the alliance guidance value,
                        // and never on alliance tuitu maps. The id is copied into LJUIDataMap and
                        // then zeroed in the manager, so each opening is handled once.
                        if (LJMapManager.Instance.NewOpenMapId != 0 && LJMapManager.Instance.NewOpenMapId < (int)LJIAppDataManager.AppGuidance.AppGuide_AlliancelTuitu  && LJMapManager.Instance.GetCurMapType() != LJMapType.AllianceTuitu)
                        {
                            LJUIDataMap.Instance.NewOpenMapId = LJMapManager.Instance.NewOpenMapId;
                            LJMapManager.Instance.NewOpenMapId = 0;

                            int conditionPassId = LJMapManager.Instance.GetNextMapLevelCondition();

                            if (playerMe != null) _teamLevel = playerMe.Level;
                            // The team level is below the next map's level requirement, so a level
                            // error is shown instead of the new map hint.
                            if (_teamLevel < conditionPassId)
                            {
                                // PlayerPrefs.GetInt returns 0 for a missing key, so the first new
                                // map for a character always passes this check.
                                int tempGetEquipPiecesId = PlayerPrefs.GetInt(notEnoughLevelFlag + "_" + playerMe.CharId);
                                if (tempGetEquipPiecesId < LJUIDataMap.Instance.NewOpenMapId)
                                {
                                    LJUIUtils.Instance.ShowUIErrorInfo(0, conditionPassId.ToString());
                                    PlayerPrefs.SetInt(notEnoughLevelFlag + "_" + playerMe.CharId, LJUIDataMap.Instance.NewOpenMapId);
                                    PlayerPrefs.Save();
                                }
                            }
                            else
                            {
                                // Same once-per-map check as above, but under the new map key, and
                                // it opens the new map hint panel.
                                int tempGetEquipPiecesId = PlayerPrefs.GetInt(newMapFlag + "_" + playerMe.CharId);
                                if (tempGetEquipPiecesId < LJUIDataMap.Instance.NewOpenMapId)
                                {
                                    PlayerPrefs.SetInt(newMapFlag + "_" + playerMe.CharId, LJUIDataMap.Instance.NewOpenMapId);
                                    PlayerPrefs.Save();
                                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUINewMapHint);
                                }
                            }
                        }
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    {
                        SetTopMenuState(true);
                        // Reverses each step of PanelShow except the map manager preparation; the
                        // map is only released on destroy.
                        LJCameraManager.Instance.SetVisible("MapCamera", false);
                        LJCameraManager.Instance.SetVisible("CityMainCamera", true);
                        LJCameraManager.Instance.UnRegister3DUIClickEvent("MapCamera", Singleton<LJGuideEventManager>.GetSingleton.OnClick);
                        LJCameraManager.Instance.UnRegister3DUIClickEvent("MapCamera", OnClick);
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    {
                        // The player data handler is removed here, matching its registration in
                        // Initial, so no data change reaches a destroyed panel.
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                            new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange)
                        );
                        SetTopMenuState(true);
                        LJCameraManager.Instance.SetVisible("MapCamera", false);
                        LJMapManager.Instance.Release();
                        if (_sound != null) _sound.Unload(false);
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelSwitchTop:
                    {
                        // Switching to top mirrors SetTopMenuState(false), and PanelSwitchBack
                        // below mirrors SetTopMenuState(true).
                        LJBhvMapFullBack.SetMapUIState(true);

                        if (LJUIDataMain.Instance.topMenuStateCallBack != null)
                        {
                            LJUIDataMain.Instance.topMenuStateCallBack(false);
                        }
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelSwitchBack:
                    {
                        LJBhvMapFullBack.SetMapUIState(false);

                        if (LJUIDataMain.Instance.topMenuStateCallBack != null)
                        {
                            LJUIDataMain.Instance.topMenuStateCallBack(true);
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Widget event names sent by the panel as strings; unknown names are ignored.
        /// </summary>
        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                case "CloseBtnClickEvent":
                    OnClickBackBtn();
                    break;

                case "LeftBtnEvent":
                    OnClickLeftBtn();
                    break;

                case "RightBtnEvent":
                    OnClickRightBtn();
                    break;

                case "GeneralMapTabEvent":
                    OnChooseGeneralMapTab();
                    break;

                case "EliteMapTabEvent":
                    OnChooseEliteMapTab();
                    break;
            }
        }

        /// <summary>
        /// isHide true turns the map UI state off and tells the top menu callback true; false does
        /// the opposite.
        /// </summary>
        private void SetTopMenuState(bool isHide)
        {
            if (isHide)
            {
                LJBhvMapFullBack.SetMapUIState(false);

                if (LJUIDataMain.Instance.topMenuStateCallBack != null)
                {
                    LJUIDataMain.Instance.topMenuStateCallBack(true);
                }
            }
            else
            {
                LJBhvMapFullBack.SetMapUIState(true);

                if (LJUIDataMain.Instance.topMenuStateCallBack != null)
                {
                    LJUIDataMain.Instance.topMenuStateCallBack(false);
                }
            }
        }

        /// <summary>
        /// Only a star gift result in the change list triggers a resync, so claimed chests update
        /// on the panel. Several such entries in one batch sync once per entry.
        /// </summary>
        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                for (int i = 0; i < changeParams.Count; ++i)
                {
                    LJDtOperationParam o = changeParams[i];
                    if (o is LJDtPlayerMe.OPStarGiftGetRes)
                    {
                        SyncInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Any other data type is ignored.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
                _teamLevel = playerMe.Level;
            }
        }

        /// <summary>
        /// Always hides the map and the alliance damage list. If the map was entered from alliance
        /// tuitu, it reopens both alliance panels, clears both alliance flags and hides the
        /// all-star panel. If it was opened from a task, it reopens the task main panel as a modal
        /// with a blurred background and clears that flag.
        /// </summary>
        void OnClickBackBtn()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIFightMap);
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceTuitu, true, false, true);
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceTuituList, true, false, true);
                LJUIDataFight.Instance.IsBackToAlliance = false;
                LJUIDataAllianceTuituData.Instance.IsAllianceTuituFight = false;
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceAllStar);
            }
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceDamageList);
            if (LJUIDataTask.Instance.OpenFromTask)
            {
                LJMsgUIShow.MsgArg msg = new LJMsgUIShow.MsgArg();
                msg.IsModel = true;
                msg.IsCloseAuto = true;
                msg.IsShowBlurBg = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IDUITaskMain, msg));
                LJUIDataTask.Instance.OpenFromTask = false;
            }
        }
        void OnClickLeftBtn()
        {
            // Input stays blocked until the map manager reports the load through OnMapLoaded.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
            LJMapManager.Instance.OnMoveLeft();
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                // In alliance mode the alliance chapter data moves with the map, then missions are
                // refreshed and the alliance panel callback, if set, is called with null.
                LJUIDataAllianceTuituData.Instance.GoPreMap();
                LJMapManager.Instance.RefreshMission();
                if (LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel != null)
                {
                    LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel(null);
                }
            }
            SyncInfo();
        }

        /// <summary>
        /// Checks run in order: resource download priority, then, only on the last reached general
        /// map, the team level requirement and the elite map pass rule. Any failing check shows a
        /// prompt and returns before input is blocked or the map moves.
        /// </summary>
        void OnClickRightBtn()
        {
            if (!LJGame.Instance.ResUpdateManager.IsPriorityDone((int)LJConstantRulePvR.ResUpdatePriority.UI1))
            {
                LJGame.Instance.ResUpdateManager.ShowUpdatePanelWithPriority((int)LJConstantRulePvR.ResUpdatePriority.UI1);
                return;
            }

            // if the is the last genenral map, you need to pass the elite map
            if (LJMapManager.Instance.GetCurMapId() == LJMapManager.Instance.GetGenMapProgressId())
            {
                int conditionPassId = LJMapManager.Instance.GetNextMapLevelCondition();

                if (playerMe != null) _teamLevel = playerMe.Level;
                if (_teamLevel < conditionPassId)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(0, conditionPassId.ToString());
                    return;
                }

                // The next map is found by the current id plus one.
                LJDtMapTab nextTab = LJMapManager.Instance.GetMapTab(LJMapManager.Instance.GetCurMapId() + 1);
                if (nextTab != null)
                {
                    if (nextTab.MapType == (byte)LJMapType.Elite)
                    {
                        // Zero mission ids are skipped, and only the first nonzero mission is
                        // checked: NormalNotPass blocks the move with error 145, any other result
                        // ends the loop and allows the move.
                        for (int i = 0; i < nextTab.MissionId.Count; ++i)
                        {
                            if (nextTab.MissionId[i] == 0)
                                continue;

                            LJMapPassError result = LJMapManager.Instance.CheckEliteMissionNotOpenPrompt(nextTab.MissionId[i]);
                            if (result == LJMapPassError.NormalNotPass)
                            {
                                LJUIUtils.Instance.ShowUIErrorInfo(145, "");
                                return;
                            }
                            else
                                break;
                        }
                    }
                }
            }

            // Same move sequence as the left button, including the alliance chapter step.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
            LJMapManager.Instance.OnMoveRight();
            if (LJUIDataFight.Instance.IsBackToAlliance)
            {
                LJUIDataAllianceTuituData.Instance.GoNextMap();
                LJMapManager.Instance.RefreshMission();
                if (LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel != null)
                {
                    LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel(null);
                }
            }
            SyncInfo();
        }
        void OnChooseGeneralMapTab()
        {
            // The tab switches follow the same pattern: block input, let the map manager switch,
            // then sync.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
            LJMapManager.Instance.OnChooseGenMap();
            SyncInfo();
        }
        void OnChooseEliteMapTab()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
            LJMapManager.Instance.OnChooseEliteMap();
            SyncInfo();
        }
        void OnMapLoaded()
        {
            // Counterpart of the blocking messages sent before each map change.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
            SyncInfo();
        }
        /// <summary>
        /// Every field the panel shows is refreshed from the map manager before SetData.
        /// MapAlreadyGetedGift is replaced by the list the manager returns rather than filled in
        /// place.
        /// </summary>
        void SyncInfo()
        {
            LJUIDataMap.Instance.MapPage = LJMapManager.Instance.GetCurMapPage();
            LJUIDataMap.Instance.MapName = LJMapManager.Instance.GetCurMapName();
            LJUIDataMap.Instance.EnableLeftButton = LJMapManager.Instance.IsCanMoveLeft();
            LJUIDataMap.Instance.EnableRightButton = LJMapManager.Instance.IsCanMoveRight();
            LJUIDataMap.Instance.EnableEliteToggleButton = LJMapManager.Instance.EliteMapIsOpen();
            LJUIDataMap.Instance.MapKeepStarCount = LJMapManager.Instance.GetMapKeepStarCount();
            LJUIDataMap.Instance.MapMaxStarCount = LJMapManager.Instance.GetMapMaxStarCount();
            LJUIDataMap.Instance.MapAlreadyGetedGift = LJMapManager.Instance.GetMapAlreadyGetedGift();
            _panel.SetData(LJUIDataMap.Instance);
        }
        void OnClick( GameObject clickObj )
        {
            // The chest is matched by object name and handled before any mission lookup.
            if(clickObj.name == "LJUIButtonCase")//宝箱
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxGift,true,true);
                return;
            }
            // CheckClickMission gives 0 when the object is not an open mission. The not-open
            // lookup then picks the prompt: error 144 for NormalNotPass, and nothing for a missing
            // mission, a passed mission or any other result.
            int missionId = LJMapManager.Instance.CheckClickMission(clickObj);
            if(!(missionId != 0))
            {
                missionId = LJMapManager.Instance.CheckClickNotOpenMission(clickObj);
                if(missionId != 0)
                {
                    LJMapPassError result = LJMapManager.Instance.CheckMissionNotPassPrompt(missionId);
                    if(result == LJMapPassError.NoExist || result == LJMapPassError.Pass)
                    {
                        return;
                    }
                    if(result == LJMapPassError.NormalNotPass)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo(144, "");
                        return;
                    }
                }
                return;
            }
            // In alliance tuitu mode, the back flag is set so the back button returns to the
            // alliance panels. For a chapter found in the alliance data, a mission that has not
            // passed shows the E_C144 tip, and a boss mission opens the alliance boss panel. If
            // the chapter is missing, the click falls through to the normal mission info panel.
            if (LJUIDataAllianceTuituData.Instance.IsAllianceTuituFight)
            {
                    LJUIDataFight.Instance.IsBackToAlliance = true;
                    AllianceTuituInfo tuituInfo = null;
                    if (LJUIDataAllianceTuituData.Instance.AllianceTuituInfos.TryGetValue(LJUIDataAllianceTuituData.Instance.SelChapterId, out tuituInfo))
                    {
                        bool canPass = true;
                        LJDtMissionTab mTab = LJMapManager.Instance.GetMissionTab(missionId);
                        canPass = LJMapManager.Instance.CheckMissionNotPassPrompt(missionId) == LJMapPassError.Pass;
                        if (!canPass)
                        {
                            LJUIUtils.Instance.ShowTipInfo(LJUIUtils.Instance.GetString("E_C144"));
                            return;
                        }
                        if (mTab.IsBoss || mTab.IsHorizonBoss)
                        {
                            _sound.Play();
                            LJMapManager.Instance.SetMissionId(missionId);
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceBossMissionInfo, true);
                            return;
                        }
                    }
            }
            // The guide check runs before the mission panel opens, so a guided click completes its
            // guide step.
            OnGuiderMapClickEvent(clickObj);
			
            _sound.Play();
            
            LJMapManager.Instance.SetMissionId(missionId);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMissionInfo,true);
        }

        /// <summary>
        /// Does nothing unless a guide is active with a target object; only a click on that exact
        /// object sends the guide finish message for the current guide id.
        /// </summary>
        private void OnGuiderMapClickEvent(GameObject clickObj)
        {
            if (LJGlobal.guiderTargetObj == null || LJGlobal.isGuider == false)
                return;

            if (clickObj == LJGlobal.guiderTargetObj)
                LJGame.Instance.SendMessage(this, MsgTarget.Guide, new LJMsgGuideFinish(LJGlobal.GuideId));

        }
    }
}
