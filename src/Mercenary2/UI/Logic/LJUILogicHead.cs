/*
 * Handles the head panel by hiding it, through a UI hide message for the main head panel id, when
 * the panel auto-hides or its photo button event arrives. All other messages are ignored.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Logic {
	public class LJUILogicHead : LJUILogic {
            public LJUILogicHead(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// Only the panel message handler is registered; this logic subscribes to no data.
        /// </summary>
        protected override bool Initial()
        {
            if(base.Initial())
            {
                //Region Note:添加面板消息处理
                Panel.AddMsgHandler(OnPanelMsgHandler);


                return true;
                //endregion
            }
            return false;
        }

        /// <summary>
        /// Base panel enum values and button event strings go to separate handlers; any other
        /// object is ignored.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(Int32)obj);
            }
            else if (obj is string)
            {
                string str = (string)obj;
                ProcessPanelMessage(str);
            }
        }
        /// <summary>
        /// 处理面板基本消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if(message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
            {
                HidePanel();
            }
        }

        private void ProcessPanelMessage(string message)
        {
            // An exact string match; this is the only button event this logic reacts to.
            if(message == "PhotoBtnClickEvent")
            {
                HidePanel();
            }
        }
        private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMainHead));
        }
    }
}
