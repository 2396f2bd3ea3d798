using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    // 配置基类
    public abstract class LJDtPItemCfg : LJDtTabCfg<LJDtPItemTab>
    {
        /// <summary>
        /// Item Type of the exclusive materials; their MaterialType tells engrave materials
        /// (composed of chips that can be robbed) from avatar materials.
        /// </summary>
        public const byte ITEMTYPE_MATERIAL = (byte)LJItemTypeEnum.ExclusiveMaterial;
        public const int ITEMTAB_ENGRAVEMATERIAL_TYPE = 1;
        public const int ITEMTAB_AVATARMATERIAL_TYPE = 2;

        /// <summary>
        /// Abstract holder for this table's config; only subclasses can construct it.
        /// </summary>
        protected LJDtPItemCfg()
        {
        }
    }
}
