using Cymevel.Mercenary2.UI.Show.Panel;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic for the peak arena team setting: saved defence teams close it and show the peak
    /// arena home again with them; the three challenge teams set, the peak arena screens close
    /// and the peak fight begins at its first bout (LJUIHelperFight.PeakedFightBegin asks the
    /// server for the three bouts).
    /// </summary>
    public class LJUILogicPeakArenaSetting : LJUILogic
    {
        public LJUILogicPeakArenaSetting(byte id, LJUIPanel panel)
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
                case LJUIPanel.CloseBtnClickEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAdjust);
                    break;
                case LJUIPanelPeakArenaSetting.BtnSaveTeamEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAdjust);
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaMain, true);
                    break;
                case LJUIPanelPeakArenaSetting.BtnNextTeamEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAdjust);
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaChallenge);
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
                    LJUIHelperFight.Instance.FightType = LJFightType.PeakedFight;
                    LJUIHelperFight.Instance.FightStageNum = 1;
                    LJUIHelperFight.Instance.PeakedFightVictoryNum = 0;
                    LJUIHelperFight.Instance.OnFightBegin();
                    break;
                case LJUIPanelPeakArenaSetting.BtnNextAllianceWorldTeamEvent:
                    // The alliance battle's two teams against the enemy chosen on its war map.
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAdjust);
                    LJUIHelperFight.Instance.OnFightBegin();
                    break;
            }
        }
    }
}
