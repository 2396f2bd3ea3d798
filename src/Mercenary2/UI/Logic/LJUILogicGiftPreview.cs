/*
 * Closes the gift preview panel in response to its messages. Initial registers a handler that
 * splits incoming objects into base panel messages and strings. A PanelAutoHide message or the
 * close button string both reach Close, which hides the panel through the UI utility by its global
 * id. Show and hide messages are accepted and do nothing.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicGiftPreview : LJUILogic
    {
        public LJUILogicGiftPreview(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        //Public:
        #region
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        //Private:
        void OnPanelMsgHandler(object obj)
        {
            // Boxed base messages are unboxed through int; strings go to ProcessPanelMessage;
            // objects of any other type are dropped.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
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
            // Only PanelAutoHide acts here; PanelShow, PanelHide and any value not listed fall
            // through with no effect.
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    Close();
                    break;
            }
        }

        private void GetData()
        {

        }

        private void OnDataQuery(LJData data)
        {
            if (data != null)
            {

            }
        }

        private void ProcessPanelMessage(string message)
        {
            // Any string other than the close event is ignored.
            if (message.CompareTo(LJUIPanel.CloseBtnClickEvent) == 0)
            {
                Close();
            }
        }

        private void Close()
        {
            // The panel is hidden through its global id, the same path used by other panels'
            // logic, rather than by calling the panel directly.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIGiftPreview);
        }
        #endregion
    }
}
