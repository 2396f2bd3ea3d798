/*
 * Logic side of the main lottery panel. After base initialization it listens to panel messages and
 * sends lifecycle enum values and string events to separate handlers. When the close button event
 * string arrives, it hides the panel through the UI utilities; lifecycle messages, including any
 * auto-hide, cause no action here.
 */
using UnityEngine;

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicLotteryMain : LJUILogic
    {
        public LJUILogicLotteryMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            // The handler is registered only when base initialization succeeds; otherwise false
            // goes back to the caller and no messages reach this class.
            if (base.Initial())
            {
                this.Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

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
                default:
                    break;
            }
        }

        void ProcessPanelMessage(string message)
        {
            // CompareTo returns 0 when the two strings sort as equal; every other string event is
            // ignored.
            if (message.CompareTo("CloseBtnClickEvent") == 0)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryMain);
            }
        }
    }
}
