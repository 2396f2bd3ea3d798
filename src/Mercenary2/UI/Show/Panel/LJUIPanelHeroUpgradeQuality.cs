using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The quality-up result (32), shown by the hero screen once a quality is raised: the hero and
    /// the quality it has now (LJUIDataHero.heroInfo); the close button hides it.
    /// </summary>
    public class LJUIPanelHeroUpgradeQuality : LJUIPanel
    {
        public LJUIPanelHeroUpgradeQuality(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIHeroUpgradeQuality));
        }

        public override void OnPanelShow()
        {
            LJDtHero hero = LJUIDataHero.Instance.heroInfo;
            FindWidget<LJUILabel>("LJUILabelName").SetTextByKeyWord(hero.Tab.Name);
            FindWidget<LJUILabel>("LJUILabelQuality").SetText(hero.Quality.ToString());
        }
    }
}
