/*
 * Controls the help panel. When the panel is shown, it calls the panel's SetData with null. When
 * the panel auto-hides, it sends a UI hide message for the help panel id. Button event strings
 * reach OnPanelMsgHandler but trigger no action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicHelp : LJUILogic
    {
        public LJUILogicHelp(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                //Region Note:添加面板消息处理
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
                //endregion
            }
            return false;
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(Int32)obj);
            }
            else if (obj is string)
            {
                string str = (string)obj;
            }
        }

        /// <summary>
        /// 处理面板基本消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            // PanelShow passes null to SetData. PanelHide and any base message not listed here do
            // nothing.
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    Panel.SetData(null);
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    HidePanel();
                    break;
            }
        }

        private void ProcessPanelMessage(string message)
        {

        }

        #region Method:Private

        /// <summary>
        /// 关闭面板
        /// </summary>
        private void HidePanel()
        {
            // Closing goes through a UI hide message for the help id rather than a direct call on
            // the panel.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdHelp));
        }

        #endregion  //Function:Method:Private
    }
}
