/*
 * Builds the daily activity rows from two data queries: the mission config, which IntialValues
 * fetches once into activityCfg, and the player's daily fights, fetched with Refresh on every
 * Show. Show first calls Fill with null, which empties the rows and LJUIDataEveryday; Fill runs
 * again when the player answer arrives. If the config has not arrived by then, the list stays
 * empty. Each level button is bound to its row and level at setup and reads the shared
 * LJUIDataEveryday list when tapped, so row i always means activities[i] from the latest Fill.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The daily activity fights (opened for LJFightType.ActivityFgiht): each activity the server
    /// lists today with its name, the fights left (ActivityMission DailyLimit by VIP level less
    /// those used) and its levels (MissionOpen1: level, team level it opens at, mission). A level
    /// chosen goes into LJUIDataEveryday and opens the fight select, whose start fights it
    /// (LJUIHelperFight.ActivityFgihtBegin); a level above the team's is refused.
    /// </summary>
    public class LJUIPanelEveryDayFightLevel : LJUIPanel
    {
        /// <summary>
        /// The layout has eight rows of four level buttons; activities past the eighth are stored
        /// but get no row.
        /// </summary>
        private const int ActivityCount = 8;
        private const int LevelCount = 4;
        private LJDtActivityMissionCfg activityCfg;
        /// <summary>
        /// These lists are indexed by row. _btnLevels is flat: row i, level L sits at i *
        /// LevelCount + L - 1, so row 2, level 3 is entry 10.
        /// </summary>
        private List<LJUILabel> _labelNames = new List<LJUILabel>();
        private List<LJUILabel> _labelTimes = new List<LJUILabel>();
        private List<LJUIButton> _btnLevels = new List<LJUIButton>();

        public LJUIPanelEveryDayFightLevel(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIEveryDayFightLevel));
            for (int i = 0; i < ActivityCount; i++)
            {
                _labelNames.Add(FindWidget<LJUILabel>("LJUILabelName" + (i + 1)));
                _labelTimes.Add(FindWidget<LJUILabel>("LJUILabelTimes" + (i + 1)));
                for (int level = 1; level <= LevelCount; level++)
                {
                    // These copies are made on each pass so every lambda keeps its own row and
                    // level. Capturing the shared for-loop variables would leave every handler
                    // seeing the values at loop exit.
                    int activity = i, chosen = level;
                    // The row and level are joined with no separator, so row 2, level 3 is
                    // "LJUIButtonLevel23".
                    LJUIButton button = FindWidget<LJUIButton>("LJUIButtonLevel" + (i + 1) + level);
                    button.AddMsgHandler(obj => OnLevelClick(activity, chosen));
                    _btnLevels.Add(button);
                }
            }
            // The answer is only stored; nothing is redrawn when it arrives.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgActivityMission, data => activityCfg = data as LJDtActivityMissionCfg, new LJData.QPAll()));
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            // The rows are cleared first so the previous activities do not stay on screen while
            // the query is pending.
            Fill(null);
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, Fill, new LJDtPlayerMe.QPGetEveryDayFight() { Refresh = true }));
            return true;
        }

        /// <summary>
        /// Today's activities from the player's data, into LJUIDataEveryday and the rows.
        /// </summary>
        private void Fill(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            List<ActivityUIData> activities = new List<ActivityUIData>();
            // Without both the player data and the config, the loop runs over an empty list.
            foreach (LJDtEveryDayFight fight in playerMe != null && activityCfg != null ? playerMe.EveryDayFights : new List<LJDtEveryDayFight>())
            {
                // Fights with no config row are skipped, so rows follow the kept fights in server
                // order, with no gaps.
                LJDtActivityMissionTab tab = activityCfg.GetTab((int)fight.Type) as LJDtActivityMissionTab;
                if (tab == null)
                {
                    continue;
                }
                // DailyLimit is indexed by VIP level. With a limit of 5 and 2 used, LeftTimes is
                // 3; with 7 used, it is clamped to 0 before the byte cast.
                ActivityUIData activity = new ActivityUIData
                {
                    ActivityType = fight.Type,
                    Name = tab.MissionName,
                    IsOpen = fight.IsOpenTime,
                    LeftTimes = (byte)Math.Max(0, tab.DailyLimit[(int)playerMe.VipLevel] - fight.UsedTimes),
                    CDTime = fight.CoolDownTime,
                    ResetTime = fight.ResetTime,
                    PassList = fight.PassList,
                    CampInfo = new CampLimit(),
                    Levels = new Dictionary<FightLevel, LevelInfoUIData>(),
                };
                foreach (KeyValuePair<byte, List<int>> level in tab.MissionOpen1)
                {
                    // Each MissionOpen1 value is read as [team level needed, mission id]. For
                    // example, key 2 mapped to [30, 1201] makes level 2 open from team level 30
                    // and run mission 1201.
                    activity.Levels[(FightLevel)level.Key] = new LevelInfoUIData { LevelLimit = level.Value[0], MissionId = level.Value[1], IsLevelEnough = playerMe.Level >= level.Value[0] };
                }
                activities.Add(activity);
            }
            // This list is replaced on every Fill, including the empty one at the start of Show.
            LJUIDataEveryday.Instance.activities = activities;
            for (int i = 0; i < ActivityCount; i++)
            {
                _labelNames[i].SetText(i < activities.Count ? LJUIUtils.Instance.GetString(activities[i].Name) : string.Empty);
                _labelTimes[i].SetText(i < activities.Count ? activities[i].LeftTimes.ToString() : string.Empty);
                for (int level = 1; level <= LevelCount; level++)
                {
                    // A button is visible only when its row has an activity with that level key;
                    // keys are cast from 1 to 4.
                    _btnLevels[i * LevelCount + level - 1].Visible = i < activities.Count && activities[i].Levels.ContainsKey((FightLevel)level);
                }
            }
        }

        private void OnLevelClick(int activity, int level)
        {
            // The row and level are the values bound in IntialValues, looked up in the list as it
            // stands at tap time.
            ActivityUIData data = LJUIDataEveryday.Instance.activities[activity];
            LevelInfoUIData levelInfo = data.Levels[(FightLevel)level];
            if (!levelInfo.IsLevelEnough)
            {
                // The team level the activity needs is passed as the error text's argument.
                LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ACTIVITY_FUN_OPEN, levelInfo.LevelLimit.ToString());
                return;
            }
            // The fight select panel reads these values; the level is one-based, like the
            // FightLevel key.
            LJUIDataEveryday.Instance.clickActivityIndex = activity;
            LJUIDataEveryday.Instance.clickLevelIndex = level;
            LJUIHelperFight.Instance.FActivityType = data.ActivityType;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false, false);
        }

        public override void Destroy()
        {
            _labelNames.Clear();
            _labelTimes.Clear();
            _btnLevels.Clear();
            activityCfg = null;
            base.Destroy();
        }
    }
}
