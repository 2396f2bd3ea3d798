/*
 * Controls the alliance battle analytics panel, which shows details for one battle record. At
 * initialization it registers its message handler and immediately asks the data layer for the
 * record currently selected in the shared alliance battle UI data. When the reply arrives,
 * OndataQuery hands that shared singleton to the panel. Show, hide and auto-hide messages are
 * accepted but change nothing. The close-button event hides the panel.
 */
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAlliancebattleAnalytics : LJUILogic
    {
        private LJDtAllianceBattle _alliancebattle;
        public LJUILogicAlliancebattleAnalytics(byte id, LJUIPanel panel) : base(id, panel) { }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // The query is sent once, when the logic initializes, not on PanelShow; showing
                // the panel again does not request fresh data.
                GetData();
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
        /// <summary>
        /// 处理面板基本消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
            case LJUIDefine.PanelBaseMessage.PanelShow:
                break;
            case LJUIDefine.PanelBaseMessage.PanelHide:
                break;
            case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
            // Only CloseBtnClickEvent is matched; any other string falls through the switch with
            // no effect.
            switch (message)
            {
            case "CloseBtnClickEvent":
                OnCloseBtnClick();
                break;
            }
        }

        private void GetData()
        {
            LJDtAllianceBattle.QpAllianceRecordInfo info = new LJDtAllianceBattle.QpAllianceRecordInfo();
            // The record id comes from currentAllianceBattleRecord, so a record must already be
            // selected in the shared UI data before this logic initializes.
            info.recordId = LJUIDataAllianceBattle.Instance.currentAllianceBattleRecord.Id;
            info.Refresh = true;
            // OndataQuery is registered as the reply callback for this record request.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OndataQuery, info));
        }

        /// <summary>
        /// 处理数据返回
        /// </summary>
        /// <param name="data"></param>
        public void OndataQuery(LJData data)
        {
            // A null or differently typed result is ignored, and the panel keeps its previous
            // data.
            if (data != null && data is LJDtAllianceBattle)
            {
                Panel.SetData(LJUIDataAllianceBattle.Instance);
            }
        }

        /// <summary>
        /// 关闭按钮点击
        /// </summary>
        private void OnCloseBtnClick()
        {
            // Hiding uses the analytics panel id, and no other panels are shown again.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleAnalytics);
        }
    }
}
