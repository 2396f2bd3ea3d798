namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Shop a request is for; the values are those of LJShopType.
    /// </summary>
    public enum LJShopTypeEnum
    {
    }
}
