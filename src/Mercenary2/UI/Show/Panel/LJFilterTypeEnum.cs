namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// What the values of a shop discount operation ("filterType|v1|v2|...") name.
    /// </summary>
    public enum LJFilterTypeEnum
    {
        ItemId = 1,
        ItemType = 2,
        GoodsIndex = 3,
    }
}
