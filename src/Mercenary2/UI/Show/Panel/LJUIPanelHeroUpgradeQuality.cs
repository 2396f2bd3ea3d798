using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The quality-up result (32), shown by the hero screen once a quality is raised: the hero's
    /// name in the colour of the quality it has now with its " +grade", as the hero screen shows it
    /// (LJUIDataHero.heroInfo); the close button hides it.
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
            byte grade = LJUIDataHero.Instance.GetGradeByQuality(hero.Quality);
            FindWidget<LJUILabel>("LJUILabelName").SetTextByKeyWord(hero.Tab.Name, grade == 0 ? string.Empty : " +" + grade,
                LJUIUtils.Instance.GetQualityColorByQuality(hero.Quality));
        }
    }
}
