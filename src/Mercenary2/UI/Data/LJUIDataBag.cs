using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The clicked bag item, with its config tab and the count owned (what the sell panel offers).
    /// </summary>
    public class ClickItemInfo
    {
        public LJDtBagItem curClickItem;
        public LJDtConfigTab tab;
        public int totalCount;
    }

    /// <summary>
    /// What the item detail panel lists for the clicked item: the equipment made from it, the
    /// heroes that use it, the places it drops.
    /// </summary>
    public class EquipInfo
    {
        public int Quality;
        public int equipIconId;
        public string name;
    }

    public class HeroInfo
    {
        public int quality;
        public int heroIconId;
        public string name;
    }

    public class LocationInfos
    {
        public int missionId;
        public int locationIconId;
        public string capture;
        public string name;
    }

    /// <summary>
    /// Bag screen state.
    /// </summary>
    public class LJUIDataBag : LJUIData
    {
        public delegate string GetUIBagItemName(int itemId);

        /// <summary>
        /// Set while a chest item is being opened from the bag.
        /// </summary>
        public bool IsUseBaoXiang;

        /// <summary>
        /// Set while a lottery or mall box is opened from the bag.
        /// </summary>
        public bool ClickByBag;

        /// <summary>
        /// The bag panel's cell name of an item id, for the guide.
        /// </summary>
        public GetUIBagItemName GetUIItemByBagId;

        /// <summary>
        /// What the bag panel rebuilds on its next SetData: the category changed, counts changed.
        /// </summary>
        public bool IsDataChange;
        public bool IsItemChange;
        public bool IsRefreshBagPosition;

        /// <summary>
        /// Called when the bag changes, for the item info panel.
        /// </summary>
        public LJUIData.UICallBack OnItemChangeCB;

        public List<LJDtBagItem> bag = new List<LJDtBagItem>();
        public Category curCategory = Category.All;
        public int tabIndex;

        /// <summary>
        /// The clicked cell's button and item id, and the item itself.
        /// </summary>
        public object clickItem;
        public int clickItemId;
        public ClickItemInfo curClickItem = new ClickItemInfo();

        public List<EquipInfo> equip = new List<EquipInfo>();
        public List<HeroInfo> hero = new List<HeroInfo>();
        public List<LocationInfos> location = new List<LocationInfos>();

        private static LJUIDataBag handler = null;

        /// <summary>
        /// Made afresh after ClearAllUIData disposes it.
        /// </summary>
        public static LJUIDataBag Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataBag();
                }
                return handler;
            }
        }

        /// <summary>
        /// Items of the consumables tab: all but equipment, scrolls, hero and equipment pieces.
        /// </summary>
        public static bool IsCustomItem(LJItemTypeEnum type)
        {
            return type != LJItemTypeEnum.Equip && type != LJItemTypeEnum.Reel
                && type != LJItemTypeEnum.HeroFrag && type != LJItemTypeEnum.Frag;
        }

        /// <summary>
        /// Items the info panel's Use button handles.
        /// </summary>
        public static bool IsCanUse(LJItemTypeEnum type)
        {
            return type == LJItemTypeEnum.CharExp || type == LJItemTypeEnum.HeroExp || type == LJItemTypeEnum.ShopGoods
                || type == LJItemTypeEnum.ItemBox || type == LJItemTypeEnum.Other;
        }
    }

    /// <summary>
    /// The count chosen on the sell panel.
    /// </summary>
    public class LJUIDataSellInfo : LJUIData
    {
        public int sellCount;

        private static LJUIDataSellInfo handler = null;

        public static LJUIDataSellInfo Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataSellInfo();
                }
                return handler;
            }
        }
    }
}
