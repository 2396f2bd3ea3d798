/*
 * Drives the alliance battle technology panel by reacting to the panel's own messages. Once base
 * initialization succeeds, a handler is attached to the panel. Each time the panel is shown it
 * sends a technology-info query to the data layer, and the reply callback passes the shared
 * alliance battle UI data to the panel. A close-button event shows the HUD and chat panels again
 * before hiding this panel.
 */
using System;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAllianceBattleTelenologymain : LJUILogic
    {
        public LJUILogicAllianceBattleTelenologymain(byte id, LJUIPanel panel) : base(id, panel) { }
        /// <summary>
        /// The handler is attached only when base initialization succeeds; on failure this returns
        /// false and the panel's messages are never routed here.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Messages are sorted by runtime type: base panel messages arrive as the enum and button
        /// events as strings, and any other object is ignored.
        /// </summary>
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
                // The query is sent on every show, so each opening of the panel asks the data
                // layer again instead of reusing earlier data.
                GetData();
                break;
            case LJUIDefine.PanelBaseMessage.PanelHide:
                break;
            case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                break;
            }
        }

        private void GetData()
        {
            LJDtAllianceBattle.QPAllianceBattleTechnologyInfo info = new LJDtAllianceBattle.QPAllianceBattleTechnologyInfo();
            // OnDataQuery is passed as the callback, and the request object is sent without
            // setting any fields.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, info));
        }

        private void OnDataQuery(LJData data)
        {
            // The panel always receives the shared LJUIDataAllianceBattle singleton rather than
            // the returned object; a null or differently typed result leaves the panel unchanged.
            if (data != null && data is LJDtAllianceBattle)
            {
                Panel.SetData(LJUIDataAllianceBattle.Instance);
            }
        }

        private void ProcessPanelMessage(string message)
        {
            if (message.CompareTo("CloseBtnClickEvent") == 0)
            {
                Close();
            }
        }

        private void Close()
        {
            // HUD and chat are shown again before this panel hides, so closing returns the player
            // to the main screen.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHud, true, false, true, null);
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIChatMain, true, false, true, null);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologymain);
        }
    }
}
