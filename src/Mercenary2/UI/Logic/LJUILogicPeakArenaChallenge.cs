using Cymevel.Mercenary2.UI.Show.Panel;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;
using LJUIDataArena = Cymevel.Mercenary2.UI.Data.LJUIDataArena;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic for the peak arena challengers: a challenge opens the team setting for the three
    /// challenge teams against the chosen rival, the rival's icon opens its three teams.
    /// </summary>
    public class LJUILogicPeakArenaChallenge : LJUILogic
    {
        public LJUILogicPeakArenaChallenge(byte id, LJUIPanel panel)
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
            switch (obj as string)
            {
                case LJUIPanelPeakArenaChallenge.BtnBackEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaChallenge);
                    break;
                case LJUIPanelPeakArenaChallenge.BtnChallengEvent:
                    LJUIDataArena.Instance.IsSetingPeakedDefendMode = false;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaAdjust, true);
                    break;
                case LJUIPanelPeakArenaChallenge.BtnLookTeamEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessTeamMember, true);
                    break;
            }
        }
    }
}
