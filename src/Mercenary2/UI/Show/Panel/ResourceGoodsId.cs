namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Goods of the special shop (ShopSpecial row ids) the resource point screen sells when the
    /// player lacks them: the protection item and the anonymous raid item.
    /// </summary>
    public enum ResourceGoodsId
    {
        Defend = 3,
        NoNamePlunder = 4,
    }
}
