/*
 * Shows what a gift item contains as a scroll list of rows. It reads the item id stored in
 * LJUIDataVip.Instance.nGiftPreviewItemID and splits that item's Params into entries. One list row
 * is created for each entry and filled with the icon, count, name, description and quality frame
 * of the entry's item. The list is rebuilt in IntialValues and on each non-null SetData. The data
 * argument itself is never read. Row widget references are gathered into widgetListDate on every
 * rebuild and released in Destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelGiftPreview : LJUIPanel
    {
        /// <summary>
        /// Holds the child widgets found in one list row; Release destroys the two image widgets
        /// and only drops the references to the transform and the labels.
        /// </summary>
        private class Widget
        {
            public Transform trsTab;
            public LJUIImage imgIcon;
            public LJUILabel labelCount;
            public LJUILabel labelName;
            public LJUILabel labelDesc;
            public LJUIImage imgSideIcon;

            public void Release()
            {
                trsTab = null;

                if (imgIcon != null)
                {
                    imgIcon.Destroy();
                    imgIcon = null;
                }
                labelCount = null;
                labelName = null;
                labelDesc = null;

                if (imgSideIcon != null)
                {
                    imgSideIcon.Destroy();
                    imgSideIcon = null;
                }
            }
        }

        private LJUIScrollist scrollList;
        private List<Widget> widgetListDate;

        public LJUIPanelGiftPreview(int id):base(id)
        {

        }

        public override void IntialValues()
        {
            scrollList = FindWidget<LJUIScrollist>("LJUIScrollPanelHeroList");
            widgetListDate = new List<Widget>();

            // The list starts with zero rows; FillData right after creates the real ones.
            scrollList.CreateItems(0, "LJUIButtonSelectEquip");

            FillData();
        }

        private void OnDataQuery(LJData data)
        {

        }

        public override bool SetData(LJUIData data)
        {
            // Any non-null data only triggers a rebuild from the VIP gift item id; its contents
            // are ignored.
            if (data != null)
            {
                FillData();
            }

            return true;
        }

        public void FillData()
        {
             SetGiftItems();
        }

        void SetGiftItems()
        {
            // Items and cached wrappers are both cleared, so wrapper index i lines up with newly
            // created row i.
            scrollList.ClearItem();
            widgetListDate.Clear();
            LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(LJUIDataVip.Instance.nGiftPreviewItemID);
            if (itemTab == null)
                return;

            // Params holds comma-separated entries of the form id|type|count, e.g.
            // "1001|2|5,1002|1|3" gives two rows: item 1001 with count 5 and item 1002 with count
            // 3. An entry with fewer than three parts or a non-numeric part throws.
            string[] str = itemTab.Params.Split(',');
            int nCount = str.Length;
            scrollList.CreateItems(nCount, "LJUIButtonSelectEquip");
            FindWidgets("LJUIButtonSelectEquip", scrollList, widgetListDate, nCount);

            for (int indx = 0; indx < nCount; indx++)
            {
                string[] strData = str[indx].Split('|');

                int nItemID = Convert.ToInt32(strData[0]);
                int nItemType = Convert.ToInt32(strData[1]);
                int nNum = Convert.ToInt32(strData[2]);

                Widget widget = widgetListDate[indx];

                LJDtPItemTab dataItem = LJUIUtils.Instance.GetItemTab(nItemID);
                // A row whose item id has no table entry is left unfilled.
                if (dataItem != null)
                {
                    widget.imgIcon.SetIcon(dataItem.IconResId);
                    widget.labelCount.SetText(string.Format("{0}", nNum), LJUILabel.TextChangeAniType.NoAni);
                    widget.labelName.SetTextByKeyWord(dataItem.Name, string.Empty, string.Empty);
                    widget.labelDesc.SetTextByKeyWord(dataItem.Desc, string.Empty, string.Empty);
                    // The frame sprite is chosen from the item's quality alone, passing
                    // LJItemTypeEnum.None as the type.
                    widget.imgSideIcon.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.None, dataItem.Quality));
                }
            }
        }

        void FindWidgets(string itemName, LJUIScrollist scrollList, List<Widget> widgetList, int nCount)
        {
            for (int indx = 0; indx < nCount; ++indx)
            {
                Widget widget = new Widget();
                // Rows are named by item name plus index, e.g. LJUIButtonSelectEquip0. The
                // transform is searched under the panel, while the child widgets are looked up
                // through the scroll list.
                widget.trsTab = FindChild(itemName + indx, cachedTransform, false);
                widget.imgIcon = scrollList.FindWidget<LJUIImage>(itemName + indx, "LJUIImageEquipIcon");
                widget.labelCount = scrollList.FindWidget<LJUILabel>(itemName + indx, "LJUILabelEquipSum");
                widget.labelName = scrollList.FindWidget<LJUILabel>(itemName + indx, "LJUILabelNameArticle");
                widget.labelDesc = scrollList.FindWidget<LJUILabel>(itemName + indx, "LJUILabelArticleState");
                widget.imgSideIcon = scrollList.FindWidget<LJUIImage>(itemName + indx, "LJUIImageEquipSide");

                widgetList.Add(widget);
            }
        }

        /// <summary>
        /// Every cached wrapper is released and cleared before the base panel is destroyed.
        /// </summary>
        public override void Destroy()
        {
            scrollList = null;

            if (widgetListDate != null)
            {
                for (int i = 0; i < widgetListDate.Count; i++)
                {
                    widgetListDate[i].Release();
                    widgetListDate[i] = null;
                }
                widgetListDate.Clear();
                widgetListDate = null;
            }

            base.Destroy();
        }
    }
}
