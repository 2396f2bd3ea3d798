/*
 * Handles the alliance level-up panel, which fills itself from data already cached in the shared
 * alliance battle UI singleton. On show, that singleton goes straight to the panel with no query
 * to the data layer, so it shows whatever the singleton holds at that moment. Both an automatic
 * hide and the close-button event end in Close, which hides only this panel. No other panels are
 * restored.
 */
using System;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAllianceLvUp : LJUILogic
    {
        public LJUILogicAllianceLvUp(byte id, LJUIPanel panel) : base(id, panel) { }
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);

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
                // No query is sent before this, so the panel depends on the singleton having been
                // filled by earlier requests.
                Panel.SetData(LJUIDataAllianceBattle.Instance);
                break;
            case LJUIDefine.PanelBaseMessage.PanelHide:
                break;
            case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                // An automatic hide goes through Close, the same path as the close button.
                Close();
                break;
            }
        }
        private void GetData()
        {
        }

        /// <summary>
        /// 处理数据返回
        /// </summary>
        /// <param name="data"></param>
        private void OnDataQuery(LJData data)
        {
            // Only a non-null LJDtAllianceBattle result updates the panel, and the panel again
            // receives the singleton rather than the result itself.
            if (data != null && data is LJDtAllianceBattle)
            {
                Panel.SetData(LJUIDataAllianceBattle.Instance);
            }
        }

        /// <summary>
        /// 处理面板发来的消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelMessage(string message)
        {
            // Only the exact string CloseBtnClickEvent triggers anything; other string events are
            // ignored.
            if (message.CompareTo("CloseBtnClickEvent") == 0)
            {
                Close();
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void Close()
        {
            // Only this panel is hidden; no other panels are shown again.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceLevelUp);
        }
    }
}
