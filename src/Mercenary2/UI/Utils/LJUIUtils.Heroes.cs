using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Utils
{
    /// <summary>
    /// What the hero and equipment screens share: item kinds and formulas, quality frames, star
    /// piece layouts, magic enhancement levels.
    /// </summary>
    public partial class LJUIUtils
    {
        /// <summary>
        /// The kind of an item: equipment by the equipment table, else the item table's type.
        /// </summary>
        public LJItemTypeEnum GetItemTypeById(int id)
        {
            if (GetEquipTab(id) != null)
            {
                return LJItemTypeEnum.Equip;
            }
            LJDtPItemTab item = GetItemTab(id);
            return item != null ? (LJItemTypeEnum)item.Type : LJItemTypeEnum.None;
        }

        /// <summary>
        /// What an equipment or item is made of (material id, number); empty when it is made of
        /// nothing.
        /// </summary>
        public Dictionary<int, ushort> GetItemMergeFormula(int id)
        {
            LJDtEquipTab equip = GetEquipTab(id);
            if (equip != null && equip.MergeFormula != null)
            {
                return equip.MergeFormula;
            }
            LJDtPItemTab item = GetItemTab(id);
            return item != null && item.MergeFormula != null ? item.MergeFormula : new Dictionary<int, ushort>();
        }

        /// <summary>
        /// A number with one decimal ("12.5").
        /// </summary>
        public string GetFloatPotOne(float value)
        {
            return value.ToString("0.0");
        }

        /// <summary>
        /// The frame beside a hero's level shows its quality too.
        /// </summary>
        public void SetHeroIconFakeSideByQuality(LJUIImage image, QualityEnum quality)
        {
            if (image != null)
            {
                image.SetSpriteByName(GetHeroIconSideByQuality(quality));
            }
        }

        public LJDtHeroStarPieceTab GetHeroStarPiece(int id)
        {
            return GetTab<LJDtHeroStarPieceTab>(LJDataGlobal.IdDtCfgHeroStarPiece, id);
        }

        /// <summary>
        /// Where an equipment's magic enhancement stands: the number-setting row of its quality
        /// lists, per level, the experience the level needs (EnhanceExp, first value); curExp
        /// fills the levels in order. curLevel counts the levels reached, the unfinished one too;
        /// curLevelExp is the experience in the unfinished level (0 when none), needExp what that
        /// level needs, progress their ratio. False when there is no experience.
        /// </summary>
        public bool GetAttachMagicInfoByCurExp(byte quality, int curExp, out int curLevelExp, out byte curLevel, out float progress, out int needExp)
        {
            curLevelExp = 0;
            curLevel = 0;
            progress = 0;
            needExp = 0;
            LJDtPNumberSettingTab tab = GetNumberSettingTab(quality);
            if (tab == null || tab.EnhanceExp == null || curExp <= 0)
            {
                return false;
            }
            List<int> levels = new List<int>(tab.EnhanceExp.Keys);
            levels.Sort();
            int exp = curExp;
            foreach (int level in levels)
            {
                List<float> values = tab.EnhanceExp[level];
                if (values == null || values.Count == 0)
                {
                    break;
                }
                needExp = (int)values[0];
                curLevel++;
                if (exp < needExp)
                {
                    curLevelExp = exp;
                    progress = needExp > 0 ? (float)exp / needExp : 1;
                    break;
                }
                exp -= needExp;
                progress = 1;
            }
            return true;
        }
    }
}
