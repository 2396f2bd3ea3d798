namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Start of a fight to rob a resource point.
    /// </summary>
    public class LJCharResourceRobResultProtocol : LJClientReicveProtocolBase
    {
        public string ChallengerName { get; set; }

        public string DefenderName { get; set; }

        public int ChallengerIcon { get; set; }

        public int DefenderIcon { get; set; }

        public LJFightePrepareResultBaseProtocol FightePrepareResult { get; set; }
    }
}
