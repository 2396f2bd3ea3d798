using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The star-up result (31), shown by the hero screen once a star is raised: the hero and the
    /// stars it has now (LJUIDataHero.heroInfo); the close button hides it.
    /// </summary>
    public class LJUIPanelHeroUpgradeStar : LJUIPanel
    {
        public LJUIPanelHeroUpgradeStar(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIHeroUpgradeStar));
        }

        public override void OnPanelShow()
        {
            LJDtHero hero = LJUIDataHero.Instance.heroInfo;
            FindWidget<LJUILabel>("LJUILabelName").SetTextByKeyWord(hero.Tab.Name);
            FindWidget<LJUILabel>("LJUILabelStar").SetText(((int)hero.Star).ToString());
        }
    }
}
