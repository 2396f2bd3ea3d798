/*
 * Drives the guide overlay panel: it listens for guide notices in the data layer and loads the
 * guide trigger config table, then turns each notice into panel data. Initial subscribes to guide
 * data changes and queries the config. When a notice arrives, OnDataChange looks up the guide id's
 * config row, copies it into the shared LJUIDataGuide instance and passes that to the panel. Panel
 * show, hide and destroy messages switch the global guide flags and save or restore
 * Time.timeScale. A click message reports the current guide as finished and forwards the click to
 * the guide event manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.Logic.Battle;

namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicGuide:LJUILogic
    {
        private LJUIPanelGuide panelGuide;
        public LJDtGuideTriggerCfg guideTriggerCfg;

        /// <summary>
        /// Starts as the time scale at construction, is replaced on PanelShow, and is written back
        /// on PanelHide or PanelDestory.
        /// </summary>
        private float curTimeScale = Time.timeScale;

        public LJUILogicGuide(byte id, LJUIPanel panel):base(id, panel)
        {
            
        }

        protected override bool Initial()
        {
            if (!base.Initial()) return false;

            Panel.AddMsgHandler(OnPanelMsgHandler);

            // The change handler is registered before the config query is sent; until
            // OnDataQueried stores the table, getGuideTab returns null and any notice only hides
            // the guide UI.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtGuide, OnDataChange));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgGuideTrigger, OnDataQueried, new LJData.QPAll()));
            
            return true;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                // The check confirms a boxed PanelBaseMessage, which is then unboxed as int and
                // cast back to the enum.
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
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
                    curTimeScale = Time.timeScale;
					LJGlobal.isGuider = true;
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                        LJGlobal.isGuider = false;
                        LJGlobal.isScreen = false;
                        LJGlobal.guiderTargetObj = null;
                        // Puts back the scale saved at show time; outside a PVE battle a restored
                        // speed of 2 is cut to 1, so a guide shown at 2x in the city resumes at
                        // 1x.
                        Time.timeScale =  curTimeScale;
                        LJPVEBattle battle = LJBattle.Instance as LJPVEBattle;
                        if (battle == null && Time.timeScale == 2)
                        {
                            Time.timeScale = 1;
                        }

                        LJBhvCityController.IsEnableControl = true;
                    break;

                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    LJGlobal.isGuider = false;
                    LJGlobal.isScreen = false;
                    LJGlobal.guiderTargetObj = null;
                    // When the event manager has not asked for an override, the saved scale is
                    // restored; otherwise its override value is used once and the override is
                    // reset to true and 0, e.g. false with 0.5 sets the scale to 0.5.
                    if (LJGuideEventManager.GetSingleton.resetPreTimeScale)
                    {
                        Time.timeScale = curTimeScale;
                    }
                    else
                    {
                        Time.timeScale = LJGuideEventManager.GetSingleton.resetPreTimeScaleValue;
                        LJGuideEventManager.GetSingleton.resetPreTimeScale = true;
                        LJGuideEventManager.GetSingleton.resetPreTimeScaleValue = 0f;
                    }
                    // The change handler is removed only on destroy, so a hidden panel still
                    // receives guide notices.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtGuide, OnDataChange));
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                case "UIClickEvent":
                    OnUIClickEvent();
                    break;
            }
        }

        private void OnUIClickEvent()
        {
            // With no target object set, a click just hides the guide panel and finishes nothing.
            if (LJGlobal.guiderTargetObj == null)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIGuide));
				return;
            }
            // The finish message for the global guide id goes out before the click is passed on to
            // the target object.
            LJGame.Instance.SendMessage(this, MsgTarget.Guide, new LJMsgGuideFinish(LJGlobal.GuideId));
            LJGuideEventManager.GetSingleton.OnClick(LJGlobal.guiderTargetObj);
        }

        private void OnDataQueried(LJData data)
        {
            if (data is LJDtGuideTriggerCfg)
            {
                guideTriggerCfg = data as LJDtGuideTriggerCfg;
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if ( data is LJDtGuide)
            {
                LJDtGuide.OPGuideNotice opNotice = null;
                // Each notice in the list rebuilds the shared data and calls SetData, so with
                // several notices the last one is what the panel keeps.
                for (var i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];

                    if (param is LJDtGuide.OPGuideNotice)
                    {
                        opNotice = param as LJDtGuide.OPGuideNotice;

                        if (Panel != null)
                        {
                            LJUIDataGuide guideData = initLJUIDataGuide(opNotice.guideId);
                            if (guideData != null)
                                Panel.SetData(guideData);
                        }
                    }
                }
               
            }
        }

        private LJUIDataGuide initLJUIDataGuide(int guideId)
        {
            // The shared instance is overwritten in place; fields not set below, such as
            // circlePosition, keep whatever the previous step left in them.
            LJUIDataGuide ret = LJUIDataGuide.Instance;


            LJDtGuideTriggerTab dtGuide = getGuideTab(guideId);
            if (dtGuide == null)
            {
                // A guide id with no config row, or no config loaded yet, hides the guide panel
                // and gives the caller null, so SetData is skipped.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIGuide));
                return null;
            }
            ret.guideId = guideId;
            ret.isGuider = dtGuide.IsGuide;
            ret.content = dtGuide.Txt;

            ret.guideDirection = (GuideDirection)dtGuide.GuideDirection;

            ret.cricleTargetName = dtGuide.CirclePosition;
            ret.panelOrScreenName = dtGuide.PanelScene;
            // Both the circle target name and the target widget name come from the same
            // CirclePosition column.
            ret.targetWigetName = dtGuide.CirclePosition;
            ret.isScreen = dtGuide.IsScreen;
            ret.targetCaremaName = dtGuide.CameraPosition;
            ret.nextId = dtGuide.NextId;
            ret.isHightLight = dtGuide.IsHightLight;
            ret.fzcontent = dtGuide.FzTxt;
            // Vector columns are pipe-separated floats, e.g. "0|90|0" gives (0, 90, 0). A vector
            // is set only when exactly three values come back, so any other count leaves the value
            // from the previous step.
            List<float> listpos = LJStringConverter.StringToList<float>(dtGuide.SphereRotataion, '|');

            if (listpos.Count == 3)
            {
                ret.cityRotation = new Vector3(listpos[0], listpos[1], listpos[2]);
            }
            listpos = LJStringConverter.StringToList<float>(dtGuide.CircleSize, '|');
            if (listpos.Count == 3)
            {
                ret.CircleSize = new Vector3(listpos[0], listpos[1], listpos[2]);
            }
            listpos = LJStringConverter.StringToList<float>(dtGuide.GuidePosition, '|');
            if (listpos.Count == 3)
            {
                ret.guiderPosition = new Vector3(listpos[0], listpos[1], listpos[2]);
            }



            return ret;
        }

        private LJDtGuideTriggerTab getGuideTab(int guideId)
        {
            // The config stays null until the query sent in Initial has been answered.
            if (guideTriggerCfg == null)
            {
                return null;
            }
            return guideTriggerCfg.GetTab(guideId) as LJDtGuideTriggerTab;
        }
	}



}
