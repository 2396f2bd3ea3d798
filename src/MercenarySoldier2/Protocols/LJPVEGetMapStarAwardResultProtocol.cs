namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Star reward Index of map MapId was taken.
    /// </summary>
    public class LJPVEGetMapStarAwardResultProtocol : LJClientReicveProtocolBase
    {
        public int MapId { get; set; }

        public int Index { get; set; }
    }
}
