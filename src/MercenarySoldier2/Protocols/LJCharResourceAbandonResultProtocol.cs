namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Point PointId was given up; CurrentNum is what it had produced.
    /// </summary>
    public class LJCharResourceAbandonResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public int CurrentNum { get; set; }
    }
}
