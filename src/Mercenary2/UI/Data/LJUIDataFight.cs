/*
 * Relays battle state and player input between a running fight and its panels through events, and
 * keeps a few values that outlive a single event. Battle code calls the Set methods, and each one
 * fires its matching event when anyone listens. Panels call the Raise methods, which fire the
 * input events the battle listens to. The auto toggle state and the damage lists are kept between
 * calls, and Reset clears them before a new fight. Once disposed, the singleton is replaced by a
 * new instance that has no subscribers and default values.
 */
namespace Cymevel.Mercenary2.UI.Data
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Hub between the running battle and its panels: the battle calls Set* to show its state,
    /// the panels call Raise* for the player's input, and each side listens to the other's events.
    /// </summary>
    public class LJUIDataFight : LJUIData
    {
        public bool IsBackToAlliance;

        /// <summary>
        /// Panel the city opens on its next load after a lost fight; 0 opens none.
        /// </summary>
        public int fightLoseSkipToPanel;

        public int nBossResID;

        /// <summary>
        /// Set only by RaiseAutoToggleClick and cleared by Reset. A panel that opens mid-fight can
        /// read it through GetAutoToggleState instead of waiting for an event.
        /// </summary>
        private bool autoToggleState;

        /// <summary>
        /// An event with no subscribers is null, and invoking it would throw. That is why every Set
        /// and Raise method checks for null first.
        /// </summary>
        public event OnFightStart OnFightStart;
        public event OnFightEnd OnFightEnd;
        public event OnFightOver OnFightOver;
        public event OnTimeChange OnFightTimeChange;
        public event OnAutoToggleClick OnAutoToggleClick;
        public event OnGoButtonClick OnGoButtonClick;
        public event OnSkillButtonClick OnSkillButtonClick;
        public event OnSkillRelease OnSkillRelease;
        public event OnSkillStateChange OnSkillStateChange;
        public event OnHeroChange OnHeroChange;
        public event OnHeroChangeReplay OnHeroChangeReplay;
        public event OnHeroUnLock OnHeroUnLock;
        public event OnHeroDead OnHeroDead;
        public event OnValueChange OnHeroHpChange;
        public event OnValueChange OnHeroMpChange;
        public event OnValueChange OnWaitHeroMpChange;
        public event OnValueChange OnBossHpChange;
        public event OnHpChange OnEliteBossHpChange;
        public event OnItemInit OnItemInit;
        public event OnItemStateChange OnItemStateChange;
        public event OnItemButtonClick OnItemButtonClick;
        public event OnItemRelease OnItemRelease;
        public event OnItemQuickUse OnItemQuickUse;
        public event OnMoneyChange OnMoneyChange;
        public event OnGetMagicBox OnMagicBoxChange;
        public event OnProgressChange OnProgressChange;
        public event OnMazeFightResult OnMazeFightResult;
        public event OnPveFightPassBoxState OnPveFightPassBoxState;

        /// <summary>
        /// Damage dealt per hero slot in the last fight, for the result panels.
        /// </summary>
        public SortedList ChallengerHeroDamage = new SortedList();
        public SortedList DefenderHeroDamage = new SortedList();
        /// <summary>
        /// Holds the very list passed to SetDefendHeroDamage, not a copy. It is null after Reset
        /// until that call, so readers must check for null.
        /// </summary>
        public SortedList DefendHeroDamage;

        /// <summary>
        /// The heroes of each side, filled by the fight panels (arena, alliance battle, plunder).
        /// </summary>
        public List<LJHeroElement> LeftPartHeros = new List<LJHeroElement>();
        public List<LJHeroElement> RightPartHeros = new List<LJHeroElement>();

        static private LJUIDataFight _handler = null;
        /// <summary>
        /// A disposed instance is dropped and a new one is made. Listeners on the old one stay
        /// there, so panels and battle code must subscribe again on the new instance.
        /// </summary>
        static public LJUIDataFight Instance
        {
            get
            {
                if (_handler != null && _handler.IsDispose)
                {
                    _handler = null;
                }

                if (_handler == null)
                {
                    _handler = new LJUIDataFight();
                }
                return _handler;
            }
        }

        /// <summary>
        /// Called before a new fight: forgets the last fight's auto state and damage lists.
        /// </summary>
        public void Reset()
        {
            // Cleared here so the next fight's GetAutoToggleState starts from false rather than
            // the last fight's choice.
            autoToggleState = false;
            ChallengerHeroDamage.Clear();
            DefenderHeroDamage.Clear();
            // Set to null rather than cleared, because the list came from the caller of
            // SetDefendHeroDamage and Clear would empty the caller's list too.
            DefendHeroDamage = null;
        }

        public bool GetAutoToggleState()
        {
            return autoToggleState;
        }

        #region input from the panels
        /// <summary>
        /// The state is stored before the event fires, so a listener that calls GetAutoToggleState
        /// sees the new value.
        /// </summary>
        public void RaiseAutoToggleClick(bool state)
        {
            autoToggleState = state;
            if (OnAutoToggleClick != null)
                OnAutoToggleClick(state);
        }

        public void RaiseSkillButtonClick(int index)
        {
            if (OnSkillButtonClick != null)
                OnSkillButtonClick(index);
        }

        public void RaiseItemButtonClick(int index)
        {
            if (OnItemButtonClick != null)
                OnItemButtonClick(index);
        }

        public void RaiseGoButtonClick()
        {
            if (OnGoButtonClick != null)
                OnGoButtonClick();
        }

        /// <summary>
        /// Passes the panel's integer state on unchanged. Its meaning is fixed by the listeners.
        /// </summary>
        public void RaiseMazeFightResult(int state)
        {
            if (OnMazeFightResult != null)
                OnMazeFightResult(state);
        }

        /// <summary>
        /// Sits among the panel inputs and works like the Raise methods: it only forwards show to
        /// listeners.
        /// </summary>
        public void PveFightPassBoxState(bool show)
        {
            if (OnPveFightPassBoxState != null)
                OnPveFightPassBoxState(show);
        }
        #endregion

        #region state from the battle
        public void SetFightStart()
        {
            if (OnFightStart != null)
                OnFightStart();
        }

        public void SetFightEnd()
        {
            if (OnFightEnd != null)
                OnFightEnd();
        }

        public void SetFightOver()
        {
            if (OnFightOver != null)
                OnFightOver();
        }

        public void SetFightTime(int time)
        {
            if (OnFightTimeChange != null)
                OnFightTimeChange(time);
        }

        /// <summary>
        /// All three values go to listeners as given. Nothing is stored, so a panel that subscribes
        /// later misses earlier progress.
        /// </summary>
        public void SetProgress(int battleIndex, string curProgress, byte missionType)
        {
            if (OnProgressChange != null)
                OnProgressChange(battleIndex, curProgress, missionType);
        }

        public void SetHeroHp(int index, float value)
        {
            if (OnHeroHpChange != null)
                OnHeroHpChange(index, value);
        }

        public void SetHeroMp(int index, float value)
        {
            if (OnHeroMpChange != null)
                OnHeroMpChange(index, value);
        }

        public void SetWaitHeroMp(int index, float value)
        {
            if (OnWaitHeroMpChange != null)
                OnWaitHeroMpChange(index, value);
        }

        public void SetHeroDead(int index)
        {
            if (OnHeroDead != null)
                OnHeroDead(index);
        }

        public void SetHeroUnLock(int mainIndex, int subIndex)
        {
            if (OnHeroUnLock != null)
                OnHeroUnLock(mainIndex, subIndex);
        }

        public void SetHeroChangeReplay(int mainIndex, int subIndex, bool result)
        {
            if (OnHeroChangeReplay != null)
                OnHeroChangeReplay(mainIndex, subIndex, result);
        }

        public void SetBossHp(int index, float value)
        {
            if (OnBossHpChange != null)
                OnBossHpChange(index, value);
        }

        /// <summary>
        /// Takes no index, unlike SetBossHp, and fires an event of a different delegate type.
        /// </summary>
        public void SetEliteBossHp(float value)
        {
            if (OnEliteBossHpChange != null)
                OnEliteBossHpChange(value);
        }

        public void SetSkillState(int index, LJUISkillState skillState)
        {
            if (OnSkillStateChange != null)
                OnSkillStateChange(index, skillState);
        }

        public void SetSkillRelease(int index)
        {
            if (OnSkillRelease != null)
                OnSkillRelease(index);
        }

        public void SetItemInit(int index, int itemId)
        {
            if (OnItemInit != null)
                OnItemInit(index, itemId);
        }

        public void SetItemState(int index, LJUIItemState itemState)
        {
            if (OnItemStateChange != null)
                OnItemStateChange(index, itemState);
        }

        public void SetItemRelease(int index)
        {
            if (OnItemRelease != null)
                OnItemRelease(index);
        }

        public void SetItemQuickUse(int itemId)
        {
            if (OnItemQuickUse != null)
                OnItemQuickUse(itemId);
        }

        /// <summary>
        /// Sends the total amount, not a change, so listeners can overwrite their display.
        /// </summary>
        public void SetMoney(int totalMoney)
        {
            if (OnMoneyChange != null)
                OnMoneyChange(totalMoney);
        }

        public void SetMagicBox(int totalCount)
        {
            if (OnMagicBoxChange != null)
                OnMagicBoxChange(totalCount);
        }

        public void SetChallengerHeroDamage(int index, int damage)
        {
            // The SortedList indexer adds a new key or overwrites an existing one, and keys stay
            // sorted. Example: (2, 500) then (0, 300) then (2, 700) enumerates as 0:300, 2:700.
            ChallengerHeroDamage[index] = damage;
        }

        public void SetDefenderHeroDamage(int index, int damage)
        {
            DefenderHeroDamage[index] = damage;
        }

        public void SetDefendHeroDamage(SortedList damage)
        {
            // Replaces the whole list by reference, and Reset sets it back to null.
            DefendHeroDamage = damage;
        }
        #endregion
    }
}
