namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One round of a peak arena fight.
    /// </summary>
    public class LJSublimeWarResult
    {
        public string Challenger { get; set; }

        public string Defender { get; set; }

        public int RandomSeed { get; set; }

        public LJFightEndResultBaseProtocol FightEndResult { get; set; }
    }
}
