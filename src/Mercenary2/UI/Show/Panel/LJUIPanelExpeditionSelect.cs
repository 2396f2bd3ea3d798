using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The chosen expedition stage before its fight: the enemy's alliance and heroes, back to the
    /// expedition map or on to the fight; its logic is LJUILogicExpeditionSelect.
    /// </summary>
    public class LJUIPanelExpeditionSelect : LJUIPanel
    {
        public const string NextBtnEvent = "NextBtnEvent";
        private const int HeroCount = 5;
        private LJUILabel _labelAlliance;
        private LJUILabel[] _labelHeros = new LJUILabel[HeroCount];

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
            FindWidget<LJUIButton>("LJUIButtonFight").AddMsgHandler(obj => SendMessage(NextBtnEvent));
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
            return true;
        }
    }
}
