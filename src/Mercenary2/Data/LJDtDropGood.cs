namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// A good a PVE fight may drop: its kind, config id and count.
    /// </summary>
    public class LJDtDropGood
    {
        public DropGoodTypeEnum Type { get; protected set; }
        public ushort TabId { get; protected set; }
        public int Count { get; protected set; }
    }
}
