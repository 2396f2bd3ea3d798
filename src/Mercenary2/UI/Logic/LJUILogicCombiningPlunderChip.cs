/*
 * Handles messages for the combining/plunder chip panel. Both the PanelAutoHide base message and
 * the "CloseBtnClickEvent" string lead to OnCloseBtnClick. That method sends a hide message for
 * the exclusive equipment UI and then resets three click IDs in LJUIDataExclusiveEquip to 0.
 * PanelShow and PanelHide take no action.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.UI.Logic
{

    /// <summary>
    /// Notes: 由LJUIGenerator类生成模式类型“User”
    /// </summary>
    public class LJUILogicCombiningPlunderChip : LJUILogic
    {
        // Notes: 成员列表
        static Dictionary<string, int> amo;

        public LJUILogicCombiningPlunderChip(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        /// <summary>
        /// 由LJUIManager.Start()调用，执行一次初始化动作。
        /// </summary>
        /// <returns>返回值表示初始化成功或者失败</returns>
        protected override bool Initial()
        {
            // The message handler is registered only after base initialisation succeeds. If the
            // base fails, Initial returns false and the panel's messages never reach this class.
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // Panel messages arrive as object. Enum values go to the base-message switch, strings
            // go to the named-event switch, and any other type is ignored.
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
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                        break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                        OnCloseBtnClick();
                        break;
            }
        }
        private void ProcessPanelMessage(string message)
        {
            switch (message)
            {
                case "CloseBtnClickEvent":
                    OnCloseBtnClick();
                    break;
            }

        }


        /// <summary>
        /// Hides IdUIExclusiveEquip and then sets the clicked hero, technique book and combining
        /// material IDs to 0. The other click fields, such as clickHeroEquipId and the stored
        /// objects, are left unchanged.
        /// </summary>
        void OnCloseBtnClick()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveEquip));
            LJUIDataExclusiveEquip.Instance.clickHeroId = 0;
            LJUIDataExclusiveEquip.Instance.clickHeroEquipBookId = 0;
            LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = 0;
        }

        /// <summary>
        /// Sends only the hide message. Unlike OnCloseBtnClick, it leaves the click IDs in the
        /// shared data untouched.
        /// </summary>
        private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExclusiveEquip));
        }
    }
}
