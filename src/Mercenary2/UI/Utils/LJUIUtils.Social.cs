using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// What the mail, task and sign-in screens share: drop lists with their icons and frames,
    /// money icons.
    /// </summary>
    public partial class LJUIUtils
    {
        /// <summary>
        /// One good of a drop list, with what a reward slot shows of it.
        /// </summary>
        public class LJDropItem
        {
            public LJDropDownEnum DropType;
            public int itemId;
            public int itemIcon;
            public int itemMaskIcon;
            public int itemNum;
            public string itemQualityName = string.Empty;
            public string param = string.Empty;
        }

        /// <summary>
        /// A drop list "type|id|number[|param],..." (LJDropDownEnum, config id, number): items and
        /// equipment show their own icon and quality frame, heroes their icon, money its icon.
        /// </summary>
        public List<LJDropItem> GetDropItems(string drops)
        {
            List<LJDropItem> list = new List<LJDropItem>();
            foreach (string drop in (drops ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = drop.Split('|');
                if (f.Length < 3)
                {
                    continue;
                }
                LJDropItem item = new LJDropItem();
                item.DropType = (LJDropDownEnum)LJStringConverter.StringToValue<int>(f[0]);
                item.itemId = LJStringConverter.StringToValue<int>(f[1]);
                item.itemNum = LJStringConverter.StringToValue<int>(f[2]);
                item.param = f.Length > 3 ? f[3] : string.Empty;
                LJDtPItemTab itemTab = GetItemTab(item.itemId);
                LJDtEquipTab equipTab = GetEquipTab(item.itemId);
                LJDtHeroTab heroTab = GetHeroTab(item.itemId);
                if ((item.DropType == LJDropDownEnum.Item || item.DropType == LJDropDownEnum.Material) && itemTab != null)
                {
                    item.itemIcon = itemTab.IconResId;
                    item.itemQualityName = GetItemBIconByQuality((LJItemTypeEnum)itemTab.Type, itemTab.Quality);
                }
                else if (item.DropType == LJDropDownEnum.Equipment && equipTab != null)
                {
                    item.itemIcon = equipTab.IconResId;
                    item.itemQualityName = GetItemBIconByQuality(LJItemTypeEnum.Equip, equipTab.Quality);
                }
                else if (item.DropType == LJDropDownEnum.Hero && heroTab != null)
                {
                    item.itemIcon = heroTab.IconResId;
                    item.itemQualityName = GetDropHeroSideIconSpName();
                }
                else
                {
                    item.itemIcon = GetMoneyIconIDByType(item.DropType);
                    item.itemQualityName = GetItemBIconByQuality(LJItemTypeEnum.None, 1);
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// The goods of a drop bag (DropBag table, Drops column).
        /// </summary>
        public List<LJDropItem> GetDropItems(int dropBagId)
        {
            LJDtDropBagTab tab = GetTab<LJDtDropBagTab>(LJDataGlobal.IdDtCfgDropBag, dropBagId);
            return GetDropItems(tab != null ? tab.Drops : null);
        }

        public string GetHeroIconSideByQuality(int quality)
        {
            return "UINewIconHeroQuality" + quality;
        }

        /// <summary>
        /// The frame of a hero given as a drop: heroes drop at the first quality.
        /// </summary>
        public string GetDropHeroSideIconSpName()
        {
            return GetHeroIconSideByQuality(1);
        }

        /// <summary>
        /// The sprite of a money: gold and diamonds have their own, other money is named by type.
        /// </summary>
        public string GetMoneyIconByType(LJDropDownEnum type)
        {
            return type == LJDropDownEnum.Gold ? "UINewIconMoney"
                : type == LJDropDownEnum.Diamond || type == LJDropDownEnum.Diamond2 ? "UINewIconDiamond" : "UINewIcon" + type;
        }

        /// <summary>
        /// The icon resource of a money: the game master's common icon.
        /// </summary>
        public int GetMoneyIconIDByType(LJDropDownEnum type)
        {
            LJDtGameMasterTab master = GetGameMasterTab();
            return master != null ? master.CommonIconResId : 0;
        }
    }
}
