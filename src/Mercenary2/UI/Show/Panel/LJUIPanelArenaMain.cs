/*
 * Shows the player's arena standing and up to eight defender slots, and fetches fresh arena data
 * each time the panel appears. IntialValues looks up the labels and the eight slot widgets once
 * and hides every slot. OnPanelShow sends a query whose answer, OnDataQuery, fills the labels and
 * shows only the slots that hold a defender with hero info. That answer is kept in _dtArena and
 * read by later challenge clicks, so a challenge tapped before the first answer does nothing. Each
 * challenge button carries its zero-based slot index in userData, which maps it back to a
 * defender.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Arena home: own rank and challenges left, and the defenders the server offers. Its buttons
    /// send the events LJUILogicArenaMain handles; a defender's challenge button picks the enemy
    /// (LJUIDataArena.CurEnemyPlayerId/Rank) before the challenge event.
    /// </summary>
    public class LJUIPanelArenaMain : LJUIPanel
    {
        /// <summary>
        /// These strings are the messages themselves, so changing a value changes what the logic
        /// receives.
        /// </summary>
        public const string CloseBtnClickEvent = "CloseBtnClickEvent";
        public const string BtnRankingEvent = "BtnRankingEvent";
        public const string BtnRecordEvent = "BtnRecordEvent";
        public const string BtnRuleEvent = "BtnRuleEvent";
        public const string BtnShopEvent = "BtnShopEvent";
        public const string BtnSetDefendTeamEvent = "BtnSetDefendTeamEvent";
        public const string BtnChallengeEvent = "BtnChallengeEvent";

        /// <summary>
        /// The server offers up to eight defenders.
        /// </summary>
        private const int EnemyCount = 8;

        private LJUILabel _labelRank;
        private LJUILabel _labelRemainTimes;
        private LJUILabel _labelWinTimes;
        /// <summary>
        /// One wrapper per slot, in slot order: entry 0 holds the widgets whose names end in 1.
        /// </summary>
        private List<EnemyWrapper> _enemies = new List<EnemyWrapper>();

        /// <summary>
        /// The last query answer. It is null until the first answer arrives and again after
        /// Destroy.
        /// </summary>
        private LJDtArena _dtArena;

        public LJUIPanelArenaMain(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            _labelRank = FindWidget<LJUILabel>("LJUILabelRankInfo");
            _labelRemainTimes = FindWidget<LJUILabel>("LJUILabelChallengeTimes");
            _labelWinTimes = FindWidget<LJUILabel>("LJUILabelWinTimesInfo");

            AddEventButton("LJUIButtonClose", CloseBtnClickEvent);
            AddEventButton("LJUIButtonRanking", BtnRankingEvent);
            AddEventButton("LJUIButtonRecord", BtnRecordEvent);
            AddEventButton("LJUIButtonRule", BtnRuleEvent);
            AddEventButton("LJUIButtonShop", BtnShopEvent);
            AddEventButton("LJUIButtonDefend", BtnSetDefendTeamEvent);
            FindWidget<LJUIButton>("LJUIButtonPeaked").AddMsgHandler(OnBtnPeakedClick);

            // Widget names count from 1 and userData counts from 0, so the button
            // "LJUIButtonChallenge3" carries "2", which is ArenaDefenders[2].
            for (int i = 1; i <= EnemyCount; i++)
            {
                EnemyWrapper enemy = new EnemyWrapper();
                enemy.Go = FindChild("LJUIEnemy" + i, cachedTransform).gameObject;
                enemy.LabelName = FindWidget<LJUILabel>("LJUILabelArmyName" + i);
                enemy.LabelLevel = FindWidget<LJUILabel>("LJUILabelArmyLevel" + i);
                enemy.LabelRank = FindWidget<LJUILabel>("LJUILabelRank" + i);
                LJUIButton challenge = FindWidget<LJUIButton>("LJUIButtonChallenge" + i);
                challenge.userData = (i - 1).ToString();
                challenge.AddMsgHandler(OnBtnChallengeClick);
                // Slots stay hidden until data arrives, so an empty slot never shows default
                // labels.
                UIUtils.SetActive(enemy.Go, false);
                _enemies.Add(enemy);
            }
        }

        private void AddEventButton(string name, string eventName)
        {
            // The lambda captures eventName, so each button sends its own event; the widget passed
            // to the handler is ignored.
            FindWidget<LJUIButton>(name).AddMsgHandler((obj) => SendMessage(eventName));
        }

        public override void OnPanelShow()
        {
            LJDtArena.QPArenaBase qp = new LJDtArena.QPArenaBase();
            qp.Refresh = true;
            // The query is sent on every show, so the rank and defenders refresh each time the
            // panel appears; the answer comes back through OnDataQuery.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtArena, OnDataQuery, qp));
        }

        public override void Destroy()
        {
            // While the opening scale animation is still running, Destroy only sets delayDestroy
            // and returns, leaving every field set.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _labelRank = null;
            _labelRemainTimes = null;
            _labelWinTimes = null;
            _enemies.Clear();
            _dtArena = null;
            base.Destroy();
        }

        private void OnDataQuery(LJData data)
        {
            _dtArena = data as LJDtArena;
            // An answer that is null or of another data type leaves the panel as it was.
            if (_dtArena == null)
            {
                return;
            }
            _labelRank.SetText(_dtArena.ArenaMyPlayerInfo.Rank.ToString());
            _labelRemainTimes.SetText(_dtArena.ArenaMyInfo.RemainTimes.ToString());
            _labelWinTimes.SetText(_dtArena.ArenaMyPlayerInfo.WinTimes.ToString());
            for (int i = 0; i < _enemies.Count; i++)
            {
                // Slots past the server's list count as empty. With five defenders, slots 5 to 7
                // get null and are hidden.
                LJArenaPlayerInfo defender = i < _dtArena.ArenaDefenders.Count ? _dtArena.ArenaDefenders[i] : null;
                // A defender without HeroInfo is hidden as well, because its name and level come
                // from HeroInfo.Player.
                UIUtils.SetActive(_enemies[i].Go, defender != null && defender.HeroInfo != null);
                if (defender != null && defender.HeroInfo != null)
                {
                    _enemies[i].LabelName.SetText(defender.HeroInfo.Player.CharName);
                    _enemies[i].LabelLevel.SetText(defender.HeroInfo.Player.Level.ToString());
                    _enemies[i].LabelRank.SetText(defender.Rank.ToString());
                }
            }
        }

        /// <summary>
        /// With no challenges left the challenge is refused; otherwise the defender becomes the
        /// enemy of the next arena fight.
        /// </summary>
        private void OnBtnChallengeClick(object obj)
        {
            int index = System.Convert.ToInt32(((LJUIButton)obj).userData);
            // The count is checked again because the list may have changed since the slots were
            // drawn.
            if (_dtArena == null || index >= _dtArena.ArenaDefenders.Count)
            {
                return;
            }
            // This check runs before any enemy is chosen, so a refused challenge leaves
            // CurEnemyPlayerId and CurEnemyPlayerRank unchanged.
            if (_dtArena.ArenaMyInfo.RemainTimes <= 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ARENA_NO_REMAIN_TIMES);
                return;
            }
            LJArenaPlayerInfo defender = _dtArena.ArenaDefenders[index];
            LJUIDataArena.Instance.CurEnemyPlayerId = defender.HeroInfo.Player.CharId;
            LJUIDataArena.Instance.CurEnemyPlayerRank = defender.Rank;
            SendMessage(BtnChallengeEvent);
        }

        private void OnBtnPeakedClick(object obj)
        {
            // The peak fight starts directly with an empty argument; it does not use the arena
            // data or the remaining-challenge check.
            LJUIHelperFight.Instance.GoToFight(LJFightType.PeakedFight, string.Empty);
        }

        /// <summary>
        /// A plain holder for one slot's widgets; it is filled once in IntialValues.
        /// </summary>
        private class EnemyWrapper
        {
            public GameObject Go;
            public LJUILabel LabelName;
            public LJUILabel LabelLevel;
            public LJUILabel LabelRank;
        }
    }
}
