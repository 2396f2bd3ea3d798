namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// End of the fight for point PointId.
    /// </summary>
    public class LJCharResourceGrabEndResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }
    }
}
