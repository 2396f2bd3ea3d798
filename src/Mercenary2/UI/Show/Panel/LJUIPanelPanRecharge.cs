/*
 * Builds the pay list from the VipPay config: OnDataQuery turns each table row into a VipPayItem
 * with type 1, wraps it with its position, creates that many rows and hands the list to each
 * wrapper to fill. The wrappers are kept for Destroy, which tears each one down; the field starts
 * as an empty array, so Destroy also works before any answer has come.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The pay list (103, from the jewel button): one LJUIPayItemWrapper a VipPay row; a row's
    /// button orders its product through the recharge manager.
    /// </summary>
    public class LJUIPanelPanRecharge : LJUIPanel
    {
        private LJUIScrollist list;
        private LJUIPayItemWrapper[] wrappers = new LJUIPayItemWrapper[0];

        public LJUIPanelPanRecharge(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            FindWidget<LJUIButton>("LJUIButtonClose").AddMsgHandler(delegate(object obj) { SendMessage(CloseBtnClickEvent); });
            list = FindWidget<LJUIScrollist>("LJUIScrollPanelPay");
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgVipPay, OnDataQuery, new LJData.QPAll()));
            return true;
        }

        private void OnDataQuery(LJData data)
        {
            LJDtVipPayCfg cfg = data as LJDtVipPayCfg;
            if (cfg == null || list == null)
            {
                return;
            }
            // Collected in a list first because the config gives keys, not a count; the array is
            // made once all rows are known.
            System.Collections.Generic.List<LJUIPayItemWrapper> rows = new System.Collections.Generic.List<LJUIPayItemWrapper>();
            foreach (int key in cfg.GetTabKeys())
            {
                LJDtVipPayTab tab = (LJDtVipPayTab)cfg.GetTab(key);
                VipPayItem item = new VipPayItem();
                item.id = tab.Id;
                item.goodId = tab.GoodId;
                item.rmbCount = tab.Rmb;
                item.yrmbCount = tab.OriginalRmb;
                item.dollar = tab.DollarNum;
                item.caption = tab.Caption;
                item.payText = tab.ShowTitle;
                item.OriginalpayText = tab.OriginalShowTitle;
                item.type = 1;
                // rows.Count before Add is the new row's zero-based position, so wrappers are
                // numbered in the order of the config's keys: 0, 1, 2 and so on.
                rows.Add(new LJUIPayItemWrapper(item, rows.Count));
            }
            wrappers = rows.ToArray();
            // One row per wrapper under the name LJUIButtonSelect, made before any wrapper fills
            // its row.
            list.CreateItems(wrappers.Length, "LJUIButtonSelect");
            foreach (LJUIPayItemWrapper w in wrappers)
            {
                w.FillData(list);
            }
        }

        public override void Destroy()
        {
            foreach (LJUIPayItemWrapper w in wrappers)
            {
                w.Destroy();
            }
            list = null;
            base.Destroy();
        }
    }
}
