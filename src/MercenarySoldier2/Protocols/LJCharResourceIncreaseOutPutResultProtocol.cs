namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Output of point PointId was raised by AddSpeed.
    /// </summary>
    public class LJCharResourceIncreaseOutPutResultProtocol : LJClientReicveProtocolBase
    {
        public int PointId { get; set; }

        public int AddSpeed { get; set; }
    }
}
