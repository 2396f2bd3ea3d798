/*
 * Shows the mission that LJMapManager currently holds, combining its mission table with the
 * player's record from a PVE map query sent on Show and again each time the panel returns to the
 * top. IntialValues finds the labels, ties seven buttons to event strings, sets the ten-times
 * sweep count in LJUIDataMap and starts a one-time monster config query whose answer only fills
 * monsterCfg. Before filling the labels, OnDataQuery writes the mission's day fight count and
 * reset number into LJUIDataMap, where other code can read them. FillActivityWipeOut is public and
 * fills only the activity attempts label, from the everyday data.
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
    /// Mission info: the chosen mission's name, stars won, enemies, drops, stamina cost and daily
    /// fights, with fight, sweep once / ten times and reset buttons; its logic is
    /// LJUILogicMissionInfo.
    /// </summary>
    public class LJUIPanelMissionInfo : LJUIPanel
    {
        public const string NextBtnEvent = "NextBtnEvent";
        public const string ClearMissionOneTimeBtnEvent = "ClearMissionOneTimeBtnEvent";
        public const string ClearMissionTenTimeBtnEvent = "ClearMissionTenTimeBtnEvent";
        public const string RestBtnEvent = "RestBtnEvent";
        public const string ClearActivityMissionOneTimeBtnEvent = "ClearActivityMissionOneTimeBtnEvent";
        public const string ClearActivityMissionTenTimeBtnEvent = "ClearActivityMissionTenTimeBtnEvent";
        /// <summary>
        /// Number of enemy and drop label pairs; names run from 1, e.g. LJUILabelEnemy1 to
        /// LJUILabelEnemy4.
        /// </summary>
        private const int ShowCount = 4;
        /// <summary>
        /// Fights in a ten-times sweep, stored in LJUIDataMap.wipeOutTime when the panel is set up.
        /// </summary>
        private const byte WipeOutMoreTime = 10;

        /// <summary>
        /// Filled by the config query from IntialValues; while it is null, the enemy labels stay
        /// empty.
        /// </summary>
        private LJDtMonsterCfg monsterCfg;
        private LJUILabel _labelName;
        private LJUILabel _labelStar;
        private LJUILabel _labelCost;
        private LJUILabel _labelTimes;
        private LJUILabel _labelActivityTimes;
        private List<LJUILabel> _labelEnemies = new List<LJUILabel>();
        private List<LJUILabel> _labelDrops = new List<LJUILabel>();

        public LJUIPanelMissionInfo(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _labelName = FindWidget<LJUILabel>("LJUILabelName");
            _labelStar = FindWidget<LJUILabel>("LJUILabelStar");
            _labelCost = FindWidget<LJUILabel>("LJUILabelCost");
            _labelTimes = FindWidget<LJUILabel>("LJUILabelTimes");
            _labelActivityTimes = FindWidget<LJUILabel>("LJUILabelActivityTimes");
            for (int i = 1; i <= ShowCount; i++)
            {
                _labelEnemies.Add(FindWidget<LJUILabel>("LJUILabelEnemy" + i));
                _labelDrops.Add(FindWidget<LJUILabel>("LJUILabelDrop" + i));
            }
            AddButton("LJUIButtonClose", CloseBtnClickEvent);
            AddButton("LJUIButtonFight", NextBtnEvent);
            AddButton("LJUIButtonWipeOutOnce", ClearMissionOneTimeBtnEvent);
            AddButton("LJUIButtonWipeOutTenth", ClearMissionTenTimeBtnEvent);
            AddButton("LJUIButtonReset", RestBtnEvent);
            AddButton("LJUIButtonActivityWipeOutOnce", ClearActivityMissionOneTimeBtnEvent);
            AddButton("LJUIButtonActivityWipeOutTenth", ClearActivityMissionTenTimeBtnEvent);
            LJUIDataMap.Instance.wipeOutTime = WipeOutMoreTime;
            // The answer only stores the config; if the PVE map answer is handled before it, no
            // enemies show until the next query, e.g. the one from SwitchTop.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMonster, data => monsterCfg = data as LJDtMonsterCfg, new LJData.QPAll()));
        }

        /// <summary>
        /// Each button raises its own fixed event string, which the lambda captures per call.
        /// </summary>
        private void AddButton(string name, string message)
        {
            FindWidget<LJUIButton>(name).AddMsgHandler(obj => SendMessage(message));
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayerMe.QPPVEMap()));
            return true;
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            // Asks again when the panel comes back on top, so the mission record is read afresh
            // rather than kept from the first show.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayerMe.QPPVEMap()));
        }

        /// <summary>
        /// The mission of the map manager, with the player's record of it (stars, today's fights,
        /// resets) from the PVE map data.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            LJDtMissionTab tab = LJMapManager.Instance.GetMissionTab(LJMapManager.Instance.GetCurMissionId());
            // Destroy clears _labelName, so an answer after teardown is dropped here.
            if (playerMe == null || tab == null || _labelName == null)
            {
                return;
            }
            LJDtMission mission = playerMe.GetMission(LJMapManager.Instance.GetCurMapId(), tab.Id);
            // A mission the player has no record of counts as 0 fights and 0 resets.
            LJUIDataMap.Instance.missionDayFightCount = mission != null ? mission.DayFightCount : 0;
            LJUIDataMap.Instance.resetNumber = mission != null ? mission.ResetNumber : 0;

            _labelName.SetTextByKeyWord(tab.MissionName);
            _labelStar.SetText(string.Format("{0}/3", mission != null ? mission.StarCount : 0));
            // The stamina shown is Cost plus CostWin.
            _labelCost.SetText((tab.Cost + tab.CostWin).ToString());
            // A daily limit of 0 hides the count; otherwise each reset adds another day's limit,
            // e.g. limit 3, 1 reset and 4 fights shows "4/6".
            _labelTimes.SetText(tab.FightLimitTimesEveryDay == 0 ? string.Empty
                : string.Format("{0}/{1}", LJUIDataMap.Instance.missionDayFightCount, tab.FightLimitTimesEveryDay * (LJUIDataMap.Instance.resetNumber + 1)));
            for (int i = 0; i < ShowCount; i++)
            {
                // Slots past ShowMonster's length, or with no row in monsterCfg, stay empty; the
                // label shows the monster's id and level, not a name.
                LJDtMonsterTab monster = tab.ShowMonster != null && i < tab.ShowMonster.Count && monsterCfg != null ? monsterCfg.GetTab(tab.ShowMonster[i]) as LJDtMonsterTab : null;
                _labelEnemies[i].SetText(monster != null ? string.Format("{0} Lv.{1}", monster.Id, monster.Level) : string.Empty);
                LJDtPItemTab item = tab.BossDrop != null && i < tab.BossDrop.Count ? LJUIUtils.Instance.GetItemTab(tab.BossDrop[i]) : null;
                // A drop id is looked up as an item first, and as equipment only when no item row
                // matches.
                LJDtEquipTab equip = item == null && tab.BossDrop != null && i < tab.BossDrop.Count ? LJUIUtils.Instance.GetEquipTab(tab.BossDrop[i]) : null;
                _labelDrops[i].SetText(item != null ? LJUIUtils.Instance.GetString(item.Name) : equip != null ? LJUIUtils.Instance.GetString(equip.Name) : string.Empty);
            }
        }

        /// <summary>
        /// The daily activity's sweep: the attempts left today.
        /// </summary>
        public void FillActivityWipeOut()
        {
            _labelActivityTimes.SetText(LJUIDataEveryday.Instance.GetActivityUIData().LeftTimes.ToString());
        }

        public override void Destroy()
        {
            // Same deferral as the other panels: while isScaleDone is false only delayDestroy is
            // set, and the lists and _labelName are kept.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _labelEnemies.Clear();
            _labelDrops.Clear();
            _labelName = null;
            base.Destroy();
        }
    }
}
