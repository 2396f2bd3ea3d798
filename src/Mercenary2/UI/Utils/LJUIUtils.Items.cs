using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// What the bag, shop, box and reward screens share: item tables, money names and sprites,
    /// quality colours.
    /// </summary>
    public partial class LJUIUtils
    {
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

        public string GetHeroIconSideByQuality(QualityEnum quality)
        {
            return GetHeroIconSideByQuality((int)quality);
        }

        /// <summary>
        /// The colour code of a name of that quality: the game master's hero colours, one per
        /// quality ("ffffff,00ff00,..."); white when the table has none.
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

        public string GetMoneyNameByType(LJDropDownEnum type)
        {
            return GetString("Money" + type);
        }

        public string GetMoneySpriteName(LJMoneyTypeEnum type)
        {
            return "UINewIconMoney" + type;
        }
    }
}
