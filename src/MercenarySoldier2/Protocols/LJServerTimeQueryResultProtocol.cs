namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Server time, with the client time the request carried, to work out the clock difference.
    /// </summary>
    public class LJServerTimeQueryResultProtocol : LJClientReicveProtocolBase
    {
        public long ClientTime { get; set; }

        public long ServerTime { get; set; }

        /// <summary>
        /// Offset of the server's time zone from UTC, in hours.
        /// </summary>
        public int UtcOffset { get; set; }
    }
}
