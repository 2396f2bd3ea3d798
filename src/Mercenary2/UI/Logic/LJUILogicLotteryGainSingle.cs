/*
 * Logic side of the single-reward lottery panel. Once base initialization succeeds, it subscribes
 * to the panel's messages and splits them into lifecycle enum values and string events. Its only
 * action is on the auto-hide lifecycle message, where it asks the UI utilities to hide this panel
 * by its global id; string events are accepted but do nothing.
 */
using UnityEngine;

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicLotteryGainSingle : LJUILogic
    {
        public LJUILogicLotteryGainSingle(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            // The handler is added only after base.Initial succeeds. If base setup fails, the
            // panel gets no listener and false is returned to the caller.
            if (base.Initial())
            {
                this.Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Objects that are neither a lifecycle value nor a string fall through both checks and are
        /// dropped.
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
                        LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUILotteryGainSingle);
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
