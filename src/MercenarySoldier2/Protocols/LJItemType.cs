namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Item type numbers of the item table, as in LJItemTypeEnum.
    /// </summary>
    public enum LJItemType
    {
        /// <summary>
        /// Chip of an exclusive material, the kind taken by plunder
        /// (LJItemTypeEnum.ExclusiveMaterialChip).
        /// </summary>
        PLUNDER_CHIP = 34,
    }
}
