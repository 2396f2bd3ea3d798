using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The new-hero popup (109): each show fills it with the gained hero (LJUIDataGainNewHero);
    /// its OK button closes it and then tells whoever opened it
    /// (LJUIDataGainNewHero.OnCloseCB: the box screen, or the hero data showing the next gained
    /// hero).
    /// </summary>
    public class LJUILogicGainNewHero : LJUILogic
    {
        public LJUILogicGainNewHero(byte id, LJUIPanel panel)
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
            if (LJUIDefine.PanelBaseMessage.PanelShow.Equals(obj))
            {
                Panel.SetData(LJUIDataGainNewHero.Instance);
            }
            else if (LJUIPanel.CloseBtnClickEvent.Equals(obj))
            {
                LJUIUtils.Instance.HidePanel(ID);
                if (LJUIDataGainNewHero.Instance.OnCloseCB != null)
                {
                    LJUIDataGainNewHero.Instance.OnCloseCB(null);
                }
            }
        }
    }
}
