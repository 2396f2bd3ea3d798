using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// What the bag, shop, box and reward screens share: drop lists, money icons and names.
    /// </summary>
    public partial class LJUIUtils
    {
        /// <summary>
        /// One entry of a drop list: what it is, its icon, quality frame and count.
        /// </summary>
        public class LJDropItem
        {
            public LJDropDownEnum DropType;
            public int itemId;
            public int itemIcon;
            public int itemMaskIcon;
            public int itemNum;
            public string itemQualityName;
            public string param;
        }

        /// <summary>
        /// A drop list as the server and the tables write it: "type|id|count" entries separated
        /// by commas. Entries with fewer than three fields are skipped.
        /// </summary>
        public List<LJDropItem> GetDropItems(string drops)
        {
            List<LJDropItem> list = new List<LJDropItem>();
            if (string.IsNullOrEmpty(drops))
            {
                return list;
            }
            foreach (string entry in drops.Split(','))
            {
                string[] parts = entry.Split('|');
                int type, id, num;
                if (parts.Length < 3 || !int.TryParse(parts[0], out type) || !int.TryParse(parts[1], out id)
                    || !int.TryParse(parts[2], out num))
                {
                    continue;
                }
                LJDropItem item = new LJDropItem();
                item.DropType = (LJDropDownEnum)type;
                item.itemId = id;
                item.itemNum = num;
                item.param = parts.Length > 3 ? parts[3] : string.Empty;
                int quality = 0;
                if (item.DropType == LJDropDownEnum.Item || item.DropType == LJDropDownEnum.Material)
                {
                    LJDtPItemTab tab = GetItemTab(id);
                    item.itemIcon = tab != null ? tab.IconResId : 0;
                    quality = tab != null ? tab.Quality : 0;
                }
                else if (item.DropType == LJDropDownEnum.Equipment)
                {
                    LJDtEquipTab tab = GetEquipTab(id);
                    item.itemIcon = tab != null ? tab.IconResId : 0;
                    quality = tab != null ? tab.Quality : 0;
                }
                else if (item.DropType == LJDropDownEnum.Hero)
                {
                    item.itemIcon = GetHeroIconId(id);
                }
                else
                {
                    item.itemIcon = GetMoneyIconIDByType(item.DropType);
                }
                item.itemMaskIcon = item.itemIcon;
                item.itemQualityName = GetItemBIconByQuality(LJItemTypeEnum.None, quality);
                list.Add(item);
            }
            return list;
        }

        public LJDtPItemCfg GetItemCfg()
        {
            return GetData(LJDataGlobal.IdDtCfgItem) as LJDtPItemCfg;
        }

        public LJDtEquipCfg GetEquipCfg()
        {
            return GetData(LJDataGlobal.IdDtCfgEquipment) as LJDtEquipCfg;
        }

        /// <summary>
        /// The icon of an item of the item table; 0 when the row is missing.
        /// </summary>
        public int GetIconIDByItemID(int itemId)
        {
            LJDtPItemTab tab = GetItemTab(itemId);
            return tab != null ? tab.IconResId : 0;
        }

        /// <summary>
        /// A countdown as minutes:seconds, with the hours in front ("01:05:09") when asked or
        /// when an hour or more is left. Zero when time is up.
        /// </summary>
        public string GetCountDownTime(TimeSpan span, bool showHours = false)
        {
            if (span.Ticks < 0)
            {
                span = TimeSpan.Zero;
            }
            return showHours || span.TotalHours >= 1
                ? string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds)
                : string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }

        /// <summary>
        /// The name of the quality frame sprite of an item of that quality.
        /// </summary>
        public string GetItemBIconByQuality(LJItemTypeEnum type, int quality)
        {
            return "UINewIconHeroQuality" + quality;
        }

        public string GetHeroIconSideByQuality(int quality)
        {
            return "UINewIconHeroQuality" + quality;
        }

        public string GetHeroIconSideByQuality(QualityEnum quality)
        {
            return GetHeroIconSideByQuality((int)quality);
        }

        /// <summary>
        /// The round frame of a battle prop of that quality.
        /// </summary>
        public string GetFightDropsCircleName(byte quality)
        {
            return "UINewIconCircleQuality" + quality;
        }

        /// <summary>
        /// The colour code of a name of that quality: the game master's hero colours, one
        /// per quality ("ffffff,00ff00,..."); white when the table has none.
        /// </summary>
        public string GetQualityColorByQuality(QualityEnum quality)
        {
            LJDtGameMasterTab master = GetGameMasterTab();
            string[] colors = master != null && !string.IsNullOrEmpty(master.HeroColor) ? master.HeroColor.Split(',') : new string[0];
            int index = (int)quality - 1;
            return index >= 0 && index < colors.Length ? colors[index] : "ffffff";
        }

        /// <summary>
        /// Where an item that no mission drops is found: the text of that place.
        /// </summary>
        public string GetSpecialItemDropLocation(byte place)
        {
            return GetString("SpecialDropLocation" + place);
        }

        /// <summary>
        /// The icon, icon sprite and text key of a currency drop.
        /// </summary>
        public int GetMoneyIconIDByType(LJDropDownEnum type)
        {
            LJDtGameMasterTab master = GetGameMasterTab();
            return (master != null ? master.CommonIconResId : 0) + (int)type;
        }

        public string GetMoneyIconByType(LJDropDownEnum type)
        {
            return "UINewIconMoney" + type;
        }

        public string GetMoneyNameByType(LJDropDownEnum type)
        {
            return GetString("Money" + type);
        }

        public string GetMoneySpriteName(LJMoneyTypeEnum type)
        {
            return "UINewIconMoney" + type;
        }

        /// <summary>
        /// The player's own data, as the data layer keeps it; null until it first answers.
        /// </summary>
        public LJDtPlayerMe GetPlayerMe()
        {
            return GetData(LJDataGlobal.IdDtPlayerMe) as LJDtPlayerMe;
        }
    }
}
