namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One kind of goods gained: what kind, which config row and how many.
    /// </summary>
    public class LJGoodsInfo
    {
        public LJDropDownEnum TypeEnum { get; set; }

        public int ConfigId { get; set; }

        public int Num { get; set; }
    }
}
