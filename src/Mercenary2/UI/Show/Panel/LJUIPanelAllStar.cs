/*
 * Shows one campaign stage's damage ranking and reports which rank's record the player asked to
 * see. The owner calls FillData with the chapter, the stage name and the damage list, which must
 * already be in rank order because the rank shown is the row position plus one. A record click
 * stores that rank in the shared LJUIDataAllianceTuituData instance and then raises
 * CheckRecordBtnEvent, so a listener reads CheckRecordIndex after the event.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The campaign stage's damage ranking: chapter, stage name and one row a member (rank, name,
    /// damage, record button); a row's record button picks that rank for the record replay.
    /// </summary>
    public class LJUIPanelAllStar : LJUIPanel
    {
        /// <summary>
        /// Event name raised after the chosen rank is stored; listeners match against this
        /// constant.
        /// </summary>
        public const string CheckRecordBtnEvent = "CheckRecordBtnEvent";
        private LJUILabel chapterLabel;
        private LJUILabel missionLabel;
        private LJUIScrollist rankList;

        public LJUIPanelAllStar(int id) : base(id) { }

        public override void IntialValues()
        {
            chapterLabel = FindWidget<LJUILabel>("LJUILabelChapter");
            missionLabel = FindWidget<LJUILabel>("LJUILabelMissionName");
            rankList = FindWidget<LJUIScrollist>("LJUIScrollPanelRank");
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(obj => OnPanelCloseAuto(obj));
        }

        public void FillData(int chapter, string missionName, List<LJFighterDamageInfo> infos, LJDtHeroCfg heroCfg)
        {
            chapterLabel.SetText(chapter.ToString(), 0);
            missionLabel.SetText(missionName, 0);
            // Old rows are cleared first, so a null list or a failed CreateItems leaves the
            // ranking empty.
            rankList.ClearItem();
            if (infos == null || !rankList.CreateItems(infos.Count, "Item"))
            {
                return;
            }
            for (int i = 0; i < infos.Count; i++)
            {
                rankList.FindWidget<LJUILabel>("Item" + i, "LJUILabelRank").SetText((i + 1).ToString(), 0);
                rankList.FindWidget<LJUILabel>("Item" + i, "LJUILabelName").SetText(infos[i].FighterInfo != null ? infos[i].FighterInfo.CharName : string.Empty, 0);
                rankList.FindWidget<LJUILabel>("Item" + i, "LJUILabelDamage").SetText(infos[i].DamageValue.ToString(), 0);
                LJUIButton record = rankList.FindWidget<LJUIButton>("Item" + i, "LJUIButtonRecord");
                // The button carries its 1-based rank as text, so row 0 stores "1"; OnRecordClick
                // parses it back.
                record.userData = (i + 1).ToString();
                record.AddMsgHandler(OnRecordClick);
            }
        }

        private void OnRecordClick(object obj)
        {
            // The sender is the clicked button; the rank is stored before the event is sent, so
            // listeners already see the new value.
            LJUIDataAllianceTuituData.Instance.CheckRecordIndex = int.Parse((string)((LJUIButton)obj).userData);
            SendMessage(CheckRecordBtnEvent);
        }
    }
}
