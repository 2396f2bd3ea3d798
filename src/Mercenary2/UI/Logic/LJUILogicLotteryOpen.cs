/*
 * Logic side of the lottery opening panel. Once base initialization succeeds, it subscribes to
 * panel messages. On the auto-hide lifecycle message it clears the bag data's ClickByBag flag and
 * then hides this panel by its global id; other lifecycle values and every string event lead to no
 * action.
 */
using UnityEngine;

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicLotteryOpen : LJUILogic
    {
        public LJUILogicLotteryOpen(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            // If base initialization fails, the handler is never added and false is returned.
            if (base.Initial())
            {
                this.Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Objects that are neither a lifecycle value nor a string are ignored.
        /// </summary>
        void OnPanelMsgHandler(object obj)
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

        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    {
                        // The flag is reset first, so it is already false by the time the hide
                        // request is made.
                        LJUIDataBag.Instance.ClickByBag = false;
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryOpen);
                        break;
                    }
                default:
                    break;
            }
        }

        void ProcessPanelMessage(string message)
        {
        }
    }
}
