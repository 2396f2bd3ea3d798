namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// End of a fight to rob point PointId; RobNum is what was taken.
    /// </summary>
    public class LJCharResourceRobEndResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public int RobNum { get; set; }

        public LJFightEndResultBaseProtocol FightEndResult { get; set; }
    }
}
