namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// An item a monster drops in a fight: the item, the monster's index, the count and the HP
    /// percentage at which it drops.
    /// </summary>
    public class LJFightDropItem
    {
        public int ConfigId { get; set; }

        public int Index { get; set; }

        public int Num { get; set; }

        public int Percentage { get; set; }
    }
}
