namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A stored resource fight, for the replay.
    /// </summary>
    public class LJCharResourceGetWarInfoResultProtocol : LJClientReicveProtocolBase
    {
        public string Challenger { get; set; }

        public string Defender { get; set; }

        public int RandomSpeed { get; set; }

        public LJFighteEndBase OperateMsg { get; set; }
    }
}
