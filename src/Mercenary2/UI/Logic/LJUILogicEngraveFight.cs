/*
 * Registers a message handler on the engrave fight panel once base initialisation succeeds.
 * Incoming messages are split into enum base messages and string messages, but both processors
 * have empty bodies, so neither kind causes any action.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{

    /// <summary>
    /// Notes: 由LJUIGenerator类生成模式类型“User”
    /// </summary>
    public class LJUILogicEngraveFight : LJUILogic
    {

        public LJUILogicEngraveFight(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// 由LJUIManager.Start()调用，执行一次初始化动作。
        /// </summary>
        /// <returns>返回值表示初始化成功或者失败</returns>
        protected override bool Initial()
        {
            // If base initialisation fails, no handler is added and the method returns false.
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Enum messages and string messages go to separate processors. Messages of any other
            // type are dropped.
            if (obj is LJUIDefine.PanelBaseMessage)
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
        }
        private void ProcessPanelMessage(string message)
        {
        }
    }
}
