namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Goods of the special shop (ShopSpecial row ids) the lottery screen sells: the chest and
    /// its key.
    /// </summary>
    public enum ShopGoodsIdDef
    {
        BOX = 1,
        KEY = 2,
    }
}
