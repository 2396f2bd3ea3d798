using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The alliance screen: each show fills it from the shared alliance data (which asks the
    /// server); its close button hides it.
    /// </summary>
    public class LJUILogicAllianceMain : LJUILogic
    {
        public LJUILogicAllianceMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage && (LJUIDefine.PanelBaseMessage)(int)obj == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                Panel.SetData(LJUIDataAlliance.Instance);
            }
            else if (LJUIPanel.CloseBtnClickEvent.Equals(obj))
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceMain);
            }
        }
    }
}
