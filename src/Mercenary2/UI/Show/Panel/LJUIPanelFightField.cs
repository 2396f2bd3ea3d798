/*
 * Mirrors battle state on the HUD by subscribing to LJUIDataFight events in IntialValues and
 * removing the same handlers in Destroy. Player input goes back through LJUIDataFight's Raise
 * methods. Skill and item buttons carry their slot index in userData, and the click handlers parse
 * it and pass it on. Every incoming event whose index is outside the fixed slot counts is ignored.
 * Skill and item buttons start disabled and Go starts hidden; battle events switch them on, while
 * Show only restores the auto toggle.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.UI.Utils;

    /// <summary>
    /// The in-battle HUD of a PvE battle (panel 21): fight time, each hero's health and energy with
    /// its final-skill button, the two battle items, the auto toggle, the Go button that starts
    /// the next wave, and the pause button (the pause panel, 22). It talks to the battle only through LJUIDataFight.
    /// </summary>
    public class LJUIPanelFightField : LJUIPanel
    {
        /// <summary>
        /// These are the fixed slot counts; events carrying other indices change nothing.
        /// </summary>
        private const int HeroCount = 5;
        private const int ItemCount = 2;

        private LJUILabel _labelTime;
        private LJUIButton _btnGo;
        private LJUIToggleButton _toggleAuto;
        /// <summary>
        /// The arrays are indexed by hero slot, 0 to 4, matching the widget name suffixes.
        /// </summary>
        private LJUIProgressBar[] _barHp = new LJUIProgressBar[HeroCount];
        private LJUIProgressBar[] _barMp = new LJUIProgressBar[HeroCount];
        private LJUIButton[] _btnSkill = new LJUIButton[HeroCount];
        private LJUIButton[] _btnItem = new LJUIButton[ItemCount];

        public LJUIPanelFightField(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _labelTime = FindWidget<LJUILabel>("LJUILabelFightTime");
            _btnGo = FindWidget<LJUIButton>("LJUIButtonGo");
            _toggleAuto = FindWidget<LJUIToggleButton>("LJUIToggleAuto");
            _btnGo.AddMsgHandler(OnClickGo);
            _toggleAuto.AddMsgHandler(OnClickAuto);
            FindWidget<LJUIButton>("LJUIButtonPause").AddMsgHandler(OnClickPause);
            for (int i = 0; i < HeroCount; i++)
            {
                _barHp[i] = FindWidget<LJUIProgressBar>("LJUIProgressHeroHp" + i);
                _barMp[i] = FindWidget<LJUIProgressBar>("LJUIProgressHeroMp" + i);
                _btnSkill[i] = FindWidget<LJUIButton>("LJUIButtonSkill" + i);
                _btnSkill[i].userData = i.ToString();
                _btnSkill[i].AddMsgHandler(OnClickSkill);
                // The button stays disabled until OnSkillStateChange reports Enable.
                _btnSkill[i].SetEnable(false);
            }
            for (int i = 0; i < ItemCount; i++)
            {
                _btnItem[i] = FindWidget<LJUIButton>("LJUIButtonItem" + i);
                _btnItem[i].userData = i.ToString();
                _btnItem[i].AddMsgHandler(OnClickItem);
                // The button stays disabled until OnItemStateChange reports Enable; OnItemInit
                // sets visibility separately.
                _btnItem[i].SetEnable(false);
            }
            // Go stays hidden until the first OnFightEnd.
            _btnGo.SetVisible(false);

            LJUIDataFight fight = LJUIDataFight.Instance;
            // The panel subscribes to the shared instance, which then holds a reference to this
            // panel until Destroy removes each handler.
            fight.OnFightStart += OnFightStart;
            fight.OnFightEnd += OnFightEnd;
            fight.OnFightTimeChange += OnFightTimeChange;
            fight.OnHeroHpChange += OnHeroHpChange;
            fight.OnHeroMpChange += OnHeroMpChange;
            fight.OnHeroDead += OnHeroDead;
            fight.OnSkillStateChange += OnSkillStateChange;
            fight.OnSkillRelease += OnSkillRelease;
            fight.OnItemInit += OnItemInit;
            fight.OnItemStateChange += OnItemStateChange;
            fight.OnItemRelease += OnItemRelease;
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            // The state is read from LJUIDataFight on each show, so the toggle matches the battle
            // even after the panel was hidden.
            _toggleAuto.SetToggleState(LJUIDataFight.Instance.GetAutoToggleState());
            return true;
        }

        public override void Destroy()
        {
            // This is the same instance and handler set as in IntialValues; any event added there
            // needs a matching removal here.
            LJUIDataFight fight = LJUIDataFight.Instance;
            fight.OnFightStart -= OnFightStart;
            fight.OnFightEnd -= OnFightEnd;
            fight.OnFightTimeChange -= OnFightTimeChange;
            fight.OnHeroHpChange -= OnHeroHpChange;
            fight.OnHeroMpChange -= OnHeroMpChange;
            fight.OnHeroDead -= OnHeroDead;
            fight.OnSkillStateChange -= OnSkillStateChange;
            fight.OnSkillRelease -= OnSkillRelease;
            fight.OnItemInit -= OnItemInit;
            fight.OnItemStateChange -= OnItemStateChange;
            fight.OnItemRelease -= OnItemRelease;
            base.Destroy();
        }

        private void OnClickGo(object obj)
        {
            // Go is hidden before the click is raised, so it cannot be tapped again meanwhile;
            // OnFightStart hides it as well.
            _btnGo.SetVisible(false);
            LJUIDataFight.Instance.RaiseGoButtonClick();
        }

        private void OnClickPause(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightPause, true);
        }

        private void OnClickAuto(object obj)
        {
            // The toggle's state after the tap is passed on.
            LJUIDataFight.Instance.RaiseAutoToggleClick(_toggleAuto.GetToggleState());
        }

        private void OnClickSkill(object obj)
        {
            // userData holds the slot set in IntialValues; "3" means the fourth hero.
            LJUIDataFight.Instance.RaiseSkillButtonClick(int.Parse(((LJUIButton)obj).userData));
        }

        private void OnClickItem(object obj)
        {
            LJUIDataFight.Instance.RaiseItemButtonClick(int.Parse(((LJUIButton)obj).userData));
        }

        /// <summary>
        /// Between waves the battle waits for Go (BattleStateWait) unless auto is on.
        /// </summary>
        private void OnFightEnd()
        {
            _btnGo.SetVisible(true);
        }

        private void OnFightStart()
        {
            _btnGo.SetVisible(false);
        }

        /// <summary>
        /// Seconds left, shown as "mm : ss"; negative shows zero.
        /// </summary>
        private void OnFightTimeChange(int time)
        {
            if (time < 0)
            {
                time = 0;
            }
            // For example, 125 seconds shows as "02 : 05"; past 99 minutes the minutes simply take
            // more digits.
            _labelTime.SetText(string.Format("{0:D2} : {1:D2}", time / 60, time % 60));
        }

        private void OnHeroHpChange(int index, float value)
        {
            if (index >= 0 && index < HeroCount)
            {
                _barHp[index].SetValue(value);
            }
        }

        private void OnHeroMpChange(int index, float value)
        {
            if (index >= 0 && index < HeroCount)
            {
                _barMp[index].SetValue(value);
            }
        }

        private void OnHeroDead(int index)
        {
            if (index >= 0 && index < HeroCount)
            {
                // A dead hero gets an empty bar and a disabled skill; a later Enable state for
                // that slot would turn the skill on again.
                _barHp[index].SetValue(0f);
                _btnSkill[index].SetEnable(false);
            }
        }

        /// <summary>
        /// Enable when the hero's energy is full: the final skill may be cast.
        /// </summary>
        private void OnSkillStateChange(int index, LJUISkillState skillState)
        {
            if (index >= 0 && index < HeroCount)
            {
                // Every state other than Enable disables the button.
                _btnSkill[index].SetEnable(skillState == LJUISkillState.Enable);
            }
        }

        private void OnSkillRelease(int index)
        {
            if (index >= 0 && index < HeroCount)
            {
                // After a cast the button stays off until the next Enable state arrives.
                _btnSkill[index].SetEnable(false);
            }
        }

        private void OnItemInit(int index, int itemId)
        {
            if (index >= 0 && index < ItemCount)
            {
                // An itemId of zero or less hides the slot; the enabled state is left as it was.
                _btnItem[index].SetVisible(itemId > 0);
            }
        }

        private void OnItemStateChange(int index, LJUIItemState itemState)
        {
            if (index >= 0 && index < ItemCount)
            {
                _btnItem[index].SetEnable(itemState == LJUIItemState.Enable);
            }
        }

        private void OnItemRelease(int index)
        {
            if (index >= 0 && index < ItemCount)
            {
                _btnItem[index].SetEnable(false);
            }
        }
    }
}
