using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The chosen expedition stage before its fight: the enemy's alliance and heroes, the player's
    /// heroes with the health they have left to choose the lineup from (the expedition's saved
    /// lineup, LJPlayerSetting), back to the expedition map or on to the fight (not without a
    /// hero); its logic is LJUILogicExpeditionSelect.
    /// </summary>
    public class LJUIPanelExpeditionSelect : LJUIPanel
    {
        public const string NextBtnEvent = "NextBtnEvent";
        private const int HeroCount = 5;
        private LJUILabel _labelAlliance;
        private LJUILabel[] _labelHeros = new LJUILabel[HeroCount];
        private List<int> _lineup = new List<int>();

        public LJUIPanelExpeditionSelect(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _labelAlliance = FindWidget<LJUILabel>("LJUILabelAlliance");
            for (int i = 0; i < HeroCount; i++)
            {
                _labelHeros[i] = FindWidget<LJUILabel>("LJUILabelEnemy" + (i + 1));
            }
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => SendMessage(CloseBtnClickEvent));
            FindWidget<LJUIButton>("LJUIButtonFight").AddMsgHandler(OnFightClick);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJUIDataExpedition data = LJUIDataExpedition.Instance;
            _labelAlliance.SetText(data.EnemyAlliance ?? string.Empty);
            for (int i = 0; i < HeroCount; i++)
            {
                bool has = data.EnemyHeros != null && i < data.EnemyHeros.Count && data.EnemyHeros[i].Hero != null;
                _labelHeros[i].SetText(has ? string.Format("{0} Lv.{1}", LJUIUtils.Instance.GetString(LJUIUtils.Instance.GetHeroTab(data.EnemyHeros[i].Hero.Id).Name), data.EnemyHeros[i].Hero.Level) : string.Empty);
            }
            _lineup = LJPlayerSetting.Instance.GetFightHeros().FindAll(id => Mine(id) != null && Mine(id).Hp > 0);
            for (int i = 0; data.Hero != null && i < data.Hero.Count; i++)
            {
                LJUIButton button = FindWidget<LJUIButton>("LJUIButtonSelectHero" + i);
                button.userData = data.Hero[i].Hero.Id.ToString();
                button.ClearMessage();
                button.AddMsgHandler(OnHeroClick);
            }
            ShowLineup();
            return true;
        }

        private static LJUIDataExpedition.EHeroInfo Mine(int heroId)
        {
            List<LJUIDataExpedition.EHeroInfo> heroes = LJUIDataExpedition.Instance.Hero;
            return heroes != null ? heroes.Find(h => h.Hero.Id == heroId) : null;
        }

        /// <summary>
        /// Each of the player's heroes: name, level, the health left in percent, "*" when chosen.
        /// </summary>
        private void ShowLineup()
        {
            List<LJUIDataExpedition.EHeroInfo> heroes = LJUIDataExpedition.Instance.Hero;
            for (int i = 0; heroes != null && i < heroes.Count; i++)
            {
                LJDtHero hero = heroes[i].Hero;
                FindWidget<LJUILabel>("LJUILabelHero" + i).SetText(string.Format("{0} Lv.{1} {2}%{3}",
                    LJUIUtils.Instance.GetString(LJUIUtils.Instance.GetHeroTab(hero.Id).Name), hero.Level,
                    (int)(heroes[i].Hp * 100), _lineup.Contains(hero.Id) ? " *" : string.Empty));
            }
        }

        /// <summary>
        /// A hero joins or leaves the lineup (five at most; a fallen hero cannot join); the
        /// lineup is saved as the expedition's.
        /// </summary>
        private void OnHeroClick(object obj)
        {
            int heroId = int.Parse(((LJUIButton)obj).userData);
            if (_lineup.Contains(heroId))
            {
                _lineup.Remove(heroId);
            }
            else if (_lineup.Count < HeroCount && Mine(heroId).Hp > 0)
            {
                _lineup.Add(heroId);
            }
            int[] ids = new int[HeroCount];
            for (int i = 0; i < HeroCount; i++)
            {
                ids[i] = i < _lineup.Count ? _lineup[i] : -1;
            }
            LJPlayerSetting.Instance.SaveFightHeroId(ids[0], ids[1], ids[2], ids[3], ids[4]);
            ShowLineup();
        }

        private void OnFightClick(object obj)
        {
            if (_lineup.Count == 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(1604, string.Empty);
                return;
            }
            SendMessage(NextBtnEvent);
        }
    }
}
