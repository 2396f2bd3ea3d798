/*
 * Logic side of the lottery show-list panel: after base initialization it subscribes to panel
 * messages and splits them into lifecycle values and string events. On hide it closes any open
 * item tip by clearing the shared TipsShow flag and sending a UI hide message for the sign tips
 * panel. On auto-hide it asks the UI utilities to hide itself, and string events are ignored.
 */
using UnityEngine;

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicLotteryShowList : LJUILogic
    {
        public LJUILogicLotteryShowList(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            // Handler registration depends on base initialization succeeding; on failure false is
            // returned and no messages are handled.
            if(base.Initial())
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
                        // Clearing TipsShow together with the hide message keeps the shared flag
                        // in step with the tip panel, since the reward panels only open a tip
                        // while the flag is false.
                        LJUIDataSign.Instance.TipsShow = false;
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    {
                        break;
                    }
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    {
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryShowList);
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
