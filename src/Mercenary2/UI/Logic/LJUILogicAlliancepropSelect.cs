/*
 * Manages the alliance prop-select panel. After base initialization succeeds, it attaches a
 * message handler that sorts messages by type: base panel messages go to the enum switch and
 * strings go to ProcessPanelMessage, which has no body. Of the base messages, only an automatic
 * hide has an effect, and it hides this panel by its own id.
 */
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAlliancepropSelect : LJUILogic
    {
        public LJUILogicAlliancepropSelect(byte id, LJUIPanel panel) : base(id, panel) { }
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The handler is attached only after base initialization succeeds.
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

                break;
            case LJUIDefine.PanelBaseMessage.PanelHide:
                break;
            case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                // An automatic hide is turned into an explicit hide of IdAlliancePropSelect
                // through the shared UI utilities.
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAlliancePropSelect);
                break;
            }
        }

        private void ProcessPanelMessage(string message)
        {
        }
    }
}
