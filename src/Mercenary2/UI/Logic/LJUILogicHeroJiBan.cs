using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 兵团羁绊 (bonds): the panel activates the bonds itself (OPHeroContactActive); its close
    /// button and a tap outside it close it.
    /// </summary>
    public class LJUILogicHeroJiBan : LJUILogic
    {
        public LJUILogicHeroJiBan(byte id, LJUIPanel panel)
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
            if (LJUIPanel.CloseBtnClickEvent.Equals(obj) || LJUIDefine.PanelBaseMessage.PanelAutoHide.Equals(obj))
            {
                LJUIUtils.Instance.HidePanel(ID);
            }
        }
    }
}
