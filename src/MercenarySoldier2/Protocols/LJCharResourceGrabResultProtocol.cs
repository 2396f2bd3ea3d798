namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Start of a fight for a free resource point.
    /// </summary>
    public class LJCharResourceGrabResultProtocol : LJClientReicveProtocolBase
    {
        public string ChallengerName { get; set; }

        public string DefenderName { get; set; }

        public int ChallengerIcon { get; set; }

        public int DefenderIcon { get; set; }

        public LJFightePrepareResultBaseProtocol PrepareResultBase { get; set; }
    }
}
