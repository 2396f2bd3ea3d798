namespace Cymevel.Mercenary2.Skill
{
    /// <summary>
    /// A reward a monster drops: icon resource, quality, whether it shows as a full item (not a
    /// package), and the item id.
    /// </summary>
    public class LJRewardBoxIcon
    {
        public int Id { get; private set; }
        public byte Quality { get; private set; }
        public bool IsFull { get; private set; }
        public int ItemId { get; private set; }

        public LJRewardBoxIcon(int id, byte quality, bool isFull, int itemId)
        {
            Id = id;
            Quality = quality;
            IsFull = isFull;
            ItemId = itemId;
        }
    }
}
