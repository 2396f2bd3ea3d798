namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Error the server sends when it cannot process a request.
    /// </summary>
    public class LJErrorProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Error number; the dialog text key is "E_S" followed by it.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Extra text for the message, may be empty.
        /// </summary>
        public string AppendMsg { get; set; }
    }
}
