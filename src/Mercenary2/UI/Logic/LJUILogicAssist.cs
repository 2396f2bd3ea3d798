/*
 * Panel logic for the assist panel, covering the upcoming-maintenance button and the sign-in
 * shortcut. Showing the panel queries the player and game info and subscribes to player changes;
 * hiding it removes that subscription. The notice URL and click state come from game info, and the
 * maintenance time comes from the player. Once both the URL and the time are known, the panel is
 * told how many seconds remain. String messages from the panel open the maintenance notice or the
 * sign panel.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAssist : LJUILogic
    {

        string noticeUrl = null;
        bool noticeCickState = false;
        LJMaintenanceTime willMaintenanceTime = null;
        public LJUILogicAssist(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// The panel message handler is attached only when base initialisation succeeds.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler); return true;
            }
            return false;
        }

        /// <summary>
        /// Panel base messages and plain string commands arrive through this one handler. Other
        /// object types are ignored.
        /// </summary>
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else  if (obj is string)
            {
                string strMsg = (string)obj;
                ProcessPanelMessage(strMsg);
            }

        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                // While a guide runs with a target, the guide is pointed at that target again each
                // time this panel shows.
                if (LJGlobal.isGuider == true && LJGlobal.guiderTargetObj != null)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Guide, new LJMsgGuiderSetScreen(LJGlobal.guiderTargetObj.transform   , false));
                }
                
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, new DataQueryHandler(OnDataQueried), new LJDtPlayer.QPBase()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo, new DataQueryHandler(OnDataQueried), new LJData.QPAll()));
                // Added on each show and removed on hide, so the handler is live only while the
                // panel is visible.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                if (Panel is LJUIPanelAssist)
                {
                    (Panel as LJUIPanelAssist).CheckActivityRedDotState();
                }
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
               

            }
        }

        /// <summary>
        /// The two queries answer separately, so the countdown waits until both the notice URL and
        /// the maintenance time are set.
        /// </summary>
        private void OnDataQueried(LJData data)
        {
            if (data is LJDtGameInfo)
            {
                LJDtGameInfo game_info = data as LJDtGameInfo;
                noticeUrl = game_info.MaintenanceWillNoticeUrl;
                // Only a state of 1 makes the notice clickable.
                noticeCickState = game_info.MaintenanceWillNoticeState == 1?true:false;
            }
            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe playerMe = data as LJDtPlayerMe;
                willMaintenanceTime = playerMe.maintenanceTime;
            }
            if (willMaintenanceTime != null && noticeUrl != null)
            {
                checkMainItentanceState();
            }
        }
        private void OnDataChange(LJData data, List<LJDtOperationParam> params1)
        {
            if (data is LJDtPlayerMe)
            {
                for (int i = 0; i < params1.Count; i++)
                {
                    LJDtOperationParam param = params1[i];
                    if (param is LJDtPlayerMe.OPMaintenanceRes)
                    {
                        // Before game info has loaded, maintenance results are skipped and their
                        // time is not kept.
                        if (noticeUrl == null)
                        {
                            continue;
                        }
                        LJDtPlayerMe.OPMaintenanceRes tp =
                            param as LJDtPlayerMe.OPMaintenanceRes;
                        willMaintenanceTime = tp.Res.MaintenanceTime;
                        checkMainItentanceState();
                    }
                }
            }
            
        }
        void checkMainItentanceState()
        {
            if (willMaintenanceTime != null && willMaintenanceTime.Time != null )
            {
                DateTime tpTime = willMaintenanceTime.Time;
                // Seconds left until maintenance, truncated to int. Example: maintenance at 12:00
                // with server time 11:30 gives 1800. A time already past gives a negative value.
                int intervalS = (int)(tpTime- LJTime.ServerTime).TotalSeconds;
                // Panel is cast directly, so this logic must belong to an LJUIPanelAssist.
                LJUIPanelAssist tpExpPanel = (LJUIPanelAssist)Panel;
                tpExpPanel.ShowMainItentanceBtn(intervalS);
            }

        }
        /// <summary>
        /// Any other string is ignored.
        /// </summary>
        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                case "GameWillMainItentance":
                    OnShowNotice();
                    break;
                case "GameWillMainItentanceSign":
                    OnShowSignDialog();
                    break;
            }
        }
        void OnShowNotice()
        {
            // The notice opens only when game info marked it clickable.
            if (noticeCickState == true)
            {
                LJUIDataGameNotice.Instance.ShowGameWillMainItentanceNotice(noticeUrl);
            }
        }
        void OnShowSignDialog()
        {
            // If sign data is not ready yet, the award box data is loaded first and the sign panel
            // opens from the query callback.
            if (!LJUIDataSign.Instance.IsInitalized)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAward, new DataQueryHandler(OnDataQueriedAward), new LJDtAward.QPBoxGift()));
            }
            else
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISign, true, false, false, null);
            }
        }
        private void OnDataQueriedAward(LJData data)
        {
            if (data is LJDtAward)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISign, true, false, false, null);
            }
        }
    }
}
