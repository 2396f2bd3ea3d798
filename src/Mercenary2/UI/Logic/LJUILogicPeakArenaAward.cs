using Cymevel.Mercenary2.UI.Show.Panel;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic for the peak arena award: once the claim is sent, the award panel closes.
    /// </summary>
    public class LJUILogicPeakArenaAward : LJUILogic
    {
        public LJUILogicPeakArenaAward(byte id, LJUIPanel panel)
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

        void OnPanelMsgHandler(object obj)
        {
            if (obj as string == LJUIPanelPeakArenaAward.BtnOkEvent)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAward);
            }
        }
    }
}
