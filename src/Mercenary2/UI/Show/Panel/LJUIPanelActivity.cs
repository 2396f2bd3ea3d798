/*
 * Builds the activity list from the player data and turns claim results into an award popup and a
 * rebuilt list. IntialValues wires the buttons, registers OnDataChange with the player data and
 * sends one query whose callback, OnDataQuery, fills the rows. OnDataQuery flattens each
 * activity's JSON content into two parallel lists with one slot per entry, so row i pairs
 * entries[i] with the activity it came from. Destroy removes the change handler registered at
 * setup.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using JsonFx.Json;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The activity panel the city and the assist bar open: a row for each entry of the player's
    /// activities (their content's entry list), its button claiming the entry's rewards
    /// (OPActivityCollectRewards) while it is claimable (state 3, as the red dot counts it); the
    /// goods a claim gives show in 190. Its entry opens the level-up gift (187); closing is left
    /// to the logic.
    /// </summary>
    public class LJUIPanelActivity : LJUIPanel
    {
        /// <summary>
        /// Prefix of each row's name; rows in the scroll list are addressed as this prefix plus the
        /// row index, for example LJUIItem0, LJUIItem1.
        /// </summary>
        private const string RowName = "LJUIItem";

        private LJUIButton closeBtn;
        private LJUIButton levelUpBtn;
        private LJUIScrollist list;

        public LJUIPanelActivity(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            closeBtn.AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
            levelUpBtn = FindWidget<LJUIButton>("LJUIButtonLevelUp");
            levelUpBtn.AddMsgHandler(delegate(object obj) { LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIActivityLevelUp, true, false, false); });
            list = FindWidget<LJUIScrollist>("LJUIScrollPanelActivity");
            // This registration is undone in Destroy, which sends the matching delete message with
            // the same OnDataChange handler.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
        }

        private void OnDataQuery(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            // Without the player data or its activity list nothing is drawn, and the scroll list
            // keeps whatever rows it already had.
            if (playerMe == null || playerMe.OperatingActivities == null)
            {
                return;
            }
            // Both lists grow together, so index i of each always describes the same row; an
            // activity whose content holds three entries appears three times in activities.
            List<LJOperatingActivity> activities = new List<LJOperatingActivity>();
            List<LJOperatingActivitySingleItem> entries = new List<LJOperatingActivitySingleItem>();
            foreach (LJOperatingActivity activity in playerMe.OperatingActivities)
            {
                // Each activity's Content is JSON text read into an entry list; a null result or
                // null Items adds no rows for that activity.
                LJOperatingActivitySingleList content = new JsonReader(activity.Content).Deserialize(typeof(LJOperatingActivitySingleList)) as LJOperatingActivitySingleList;
                for (int i = 0; content != null && content.Items != null && i < content.Items.Count; i++)
                {
                    activities.Add(activity);
                    entries.Add(content.Items[i]);
                }
            }
            list.CreateItems(entries.Count, RowName);
            for (int i = 0; i < entries.Count; i++)
            {
                // The claim is built inside the loop body, so each row's click handler captures
                // its own activity Id and entry Index rather than values from a later iteration.
                LJDtPlayerMe.OPActivityCollectRewards claim = new LJDtPlayerMe.OPActivityCollectRewards { id = activities[i].Id, index = entries[i].Index };
                List<string> rewards = new List<string>();
                foreach (LJUIUtils.LJDropItem item in LJUIUtils.Instance.GetDropItems(entries[i].Rewards))
                {
                    // The reward text is parsed into drop items, and each is named through the
                    // award panel's GetRewardName; the row shows them as "name xcount" joined by a
                    // comma and a space.
                    rewards.Add(string.Format("{0} x{1}", LJUIPanelActivity4Awards.GetRewardName(item), item.itemNum));
                }
                list.FindWidget<LJUILabel>(RowName + i, "LJUILabelTitle").SetText(activities[i].Title + " " + entries[i].Value);
                list.FindWidget<LJUILabel>(RowName + i, "LJUILabelRewards").SetText(string.Join(", ", rewards.ToArray()));
                LJUIButton getBtn = list.FindWidget<LJUIButton>(RowName + i, "LJUIButtonGet");
                // Only entries whose State equals 3 get a visible claim button.
                getBtn.Visible = entries[i].State == 3;
                getBtn.AddMsgHandler(delegate(object obj) { LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, claim)); });
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            foreach (LJDtOperationParam param in changeParams)
            {
                // Only claim results are handled here; every other change parameter is skipped.
                LJDtPlayerMe.OPActivitCollectRewardsResult claimed = param as LJDtPlayerMe.OPActivitCollectRewardsResult;
                if (claimed == null)
                {
                    continue;
                }
                // The award panel opens modal and does not auto-close; its argument object is the
                // goods list, which LJUIPanelActivity4Awards reads in Show.
                if (claimed.GoodsInfo != null && claimed.GoodsInfo.Count > 0)
                {
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = true;
                    arg.IsCloseAuto = false;
                    arg.obj = claimed.GoodsInfo;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIActivityAward, arg));
                }
                // Runs once per claim result and redraws the whole list from the changed data, so
                // button visibility follows the new entry states.
                OnDataQuery(data);
            }
        }

        public override void Destroy()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            closeBtn = null;
            levelUpBtn = null;
            list = null;
            base.Destroy();
        }
    }
}
