/*
 * Sends the peak arena home's button events to other screens, and its back button hides the home
 * by its fixed id. Ranking and rules reuse the regular arena panels and are switched into peak
 * mode by a flag on the shared LJUIDataArena, set before each one opens. The team setting panel is
 * shared with the challenge list and reads IsSetingPeakedDefendMode to know which teams it edits.
 */
using Cymevel.Mercenary2.UI.Show.Panel;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;
using LJUIDataArena = Cymevel.Mercenary2.UI.Data.LJUIDataArena;
using LJUIDataShop = Cymevel.Mercenary2.UI.Data.LJUIDataShop;
using LJShopType = Cymevel.Mercenary2.Data.LJShopType;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic for the peak arena home: its button events open the ranking and rules in peak mode,
    /// the records, the shop, the defence team setting, the challengers and the award.
    /// </summary>
    public class LJUILogicPeakArenaMain : LJUILogic
    {
        public LJUILogicPeakArenaMain(byte id, LJUIPanel panel)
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
            // Non-string messages become null and match no case, so life cycle messages are
            // ignored.
            switch (obj as string)
            {
                case LJUIPanelPeakArenaMain.BtnBackEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
                    break;
                case LJUIPanelPeakArenaMain.BtnRankingEvent:
                    // The flag is set before ShowPanel so the opened screen already sees peak
                    // mode; nothing in this file clears it again.
                    LJUIDataArena.Instance.IsPeakedNessArena = true;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaRanking);
                    break;
                case LJUIPanelPeakArenaMain.BtnPeakedInfo:
                    LJUIDataArena.Instance.IsPeakedNessArena = true;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaRule);
                    break;
                case LJUIPanelPeakArenaMain.BtnRecordEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaRecord, true);
                    break;
                case LJUIPanelPeakArenaMain.BtnShopEvent:
                    // The shop opens through LJUIDataShop with the sublime shop type rather than
                    // through ShowPanel.
                    LJUIDataShop.Instance.GoToShop(LJShopType.ShopSublime);
                    break;
                case LJUIPanelPeakArenaMain.BtnAdjustEvent:
                    // The team setting edits the defence teams rather than a challenge.
                    LJUIDataArena.Instance.IsSetingPeakedDefendMode = true;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaAdjust, true);
                    break;
                case LJUIPanelPeakArenaMain.BtnChallengeEvent:
                    // The challenge list sets the defend flag back to false before it opens the
                    // same team setting panel.
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaChallenge, true);
                    break;
                case LJUIPanelPeakArenaMain.BtnGetAwardEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaAward, true);
                    break;
            }
        }
    }
}
