namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Defend item WarItemId was put at slot Pos of point PointId.
    /// </summary>
    public class LJCharResourceAddDefendItemResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public int Pos { get; set; }

        public int WarItemId { get; set; }
    }
}
