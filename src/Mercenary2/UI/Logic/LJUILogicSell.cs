/*
 * Runs the bag sell panel, keeping the number to sell in LJUIDataSellInfo.Instance.sellCount. The
 * arrow buttons keep that count between 1 and the clicked item's totalCount, and the panel is
 * redrawn after each change. Showing the panel resets the count to 1. The sell button sends a bag
 * sell operation for the clicked item with that count and hides the panel. A player data change
 * handler, registered in Initial and removed on PanelDestory, refreshes totalCount from the bag
 * and closes the panel.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicSell : LJUILogic
    {
        /// <summary>
        /// Concrete panel cached in Initial and used for every SetData redraw.
        /// </summary>
        private LJUIPanelSell sellPanel;
        public LJUILogicSell(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                sellPanel = (LJUIPanelSell)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // The handler stays registered while the panel is hidden; only PanelDestory
                // removes it.
                LJGame.Instance.SendMessage(this,
                        MsgTarget.Data,
                        new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe,
                            OnBagInfoChange));
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                var message = (LJUIDefine.PanelBaseMessage)obj;
                if (message == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    UpdateBagInfo();
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
                {
                    OnAutoClose();

                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    LJGame.Instance.SendMessage(this,
                            MsgTarget.Data,
                            new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe,
                                OnBagInfoChange));
                }
            }
            else if (obj is string)
            {
                string message = (string)obj;
                // Each name must match the string the panel sends, and strings that match none are
                // ignored.
                if (message.CompareTo("SellBtnClickEvent") == 0)
                {
                    SellBtnClick();
                }
                else if (message.CompareTo("LeftBtnClickEvent") == 0)
                {
                    OnLeftBtnClick();
                }
                else if (message.CompareTo("RightBtnClickEvent") == 0)
                {
                    OnRightBtnClick();
                }
                else if (message.CompareTo("AllBtnClickEvnet") == 0)
                {
                    OnAllBtnClick();
                }
                else if (message.CompareTo("MinBtnClickEvent") == 0)
                {
                    OnMinBtnClick();
                }
            }
        }

        private void OnAutoClose()
        {
            LJGame.Instance.SendMessage(this,
                        MsgTarget.UI,
                        new LJMsgUIHide(LJUIGlobal.IdUIBagSell));
        }

        void UpdateBagInfo()
        {
            // Every show starts from 1, so a count from a previous sale does not carry over.
            LJUIDataSellInfo.Instance.sellCount = 1;
            // Both data objects are passed: the bag data for the item and the sell info for the
            // current count.
            sellPanel.SetData(LJUIDataBag.Instance);
            sellPanel.SetData(LJUIDataSellInfo.Instance);
        }

        void SellBtnClick()
        {
            // The clicked item is read at click time, and its id and the count are narrowed to
            // ushort for the operation.
            var id = LJUIDataBag.Instance.curClickItem.curClickItem.ItemId;
            var count = LJUIDataSellInfo.Instance.sellCount;
            LJDtPlayerMe.OPBagSell sell = new LJDtPlayerMe.OPBagSell();
            sell.ItemId =(ushort) id;
            sell.Count = (ushort)count;
            LJGame.Instance.SendMessage(this,
                                   MsgTarget.Data,
                                   new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,
                                   sell));
            // The panel hides right after the operation is sent, without waiting for its result.
            LJGame.Instance.SendMessage(this,
                                    MsgTarget.UI,
                                    new LJMsgUIHide(LJUIGlobal.IdUIBagSell));
        }

        private void OnLeftBtnClick()
        {
            int count = LJUIDataSellInfo.Instance.sellCount;

            // The count is decremented first and then floored at 1. A count of 3 becomes 2, and a
            // count of 1 becomes 0 and is raised back to 1.
            LJUIDataSellInfo.Instance.sellCount = --count < 1 ? 1 : count;
            sellPanel.SetData(LJUIDataSellInfo.Instance);
        }

        void OnBagInfoChange(LJData data,
            List<LJDtOperationParam> changeParams)
        {
            // Any player data change closes the sell panel below, and bag notices first update
            // totalCount.
            var be = data as LJDtPlayerMe;
            if (be != null)
            {

                foreach (var param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPBagChangeNotice)
                    {
                        var items = be.BagItems;
                        // This returns before the hide, so with no bag list the panel stays open.
                        if (items == null)
                        {
                            return;
                        }
                        // The item is matched by bag position rather than id, so totalCount
                        // follows whatever now sits in that slot.
                        int pos = LJUIDataBag.Instance.curClickItem.curClickItem.Pos;
                        var thatItem = items.Find((item) =>
                        {
                            return item.Pos == pos;
                        });
                        // If no bag item has that Pos, totalCount keeps its old value.
                        if (thatItem != null)
                        {
                            LJUIDataBag.Instance.curClickItem.totalCount = thatItem.Number;
                        }
                    }
                }
                // The hide is sent once after the loop, for every LJDtPlayerMe change, with or
                // without a bag notice.
                LJGame.Instance.SendMessage(this,
                                       MsgTarget.UI,
                                       new LJMsgUIHide(LJUIGlobal.IdUIBagSell));
            }
        }

        private void OnRightBtnClick()
        {
            int count = LJUIDataSellInfo.Instance.sellCount;
            int totalCount = LJUIDataBag.Instance.curClickItem.totalCount;
            // The count is incremented first and then capped at totalCount. With a total of 5, a
            // count of 4 becomes 5, and a count of 5 becomes 6 and is cut back to 5.
            LJUIDataSellInfo.Instance.sellCount = ++count > totalCount ? totalCount : count;
            sellPanel.SetData(LJUIDataSellInfo.Instance);
        }

        private void OnAllBtnClick()
        {
            // Jumps straight to the stack total last stored on the clicked entry, which
            // OnBagInfoChange keeps updated.
            LJUIDataSellInfo.Instance.sellCount = LJUIDataBag.Instance.curClickItem.totalCount;
            sellPanel.SetData(LJUIDataSellInfo.Instance);
        }

        private void OnMinBtnClick()
        {
            // Resets to the same lower bound that the left button enforces.
            LJUIDataSellInfo.Instance.sellCount = 1;
            sellPanel.SetData(LJUIDataSellInfo.Instance);
        }
    }
}
