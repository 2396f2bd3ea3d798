namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Point PointId was harvested; CurrentNum is what was gained.
    /// </summary>
    public class LJCharResourceHarvestResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public int CurrentNum { get; set; }
    }
}
