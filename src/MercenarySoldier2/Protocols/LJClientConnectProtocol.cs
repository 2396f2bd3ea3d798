namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Local connect request: the address the client opens a socket to. It is never sent.
    /// </summary>
    public class LJClientConnectProtocol : LJClientSendProtocolBase
    {
        public string ServerIp { get; set; }

        public int ServerPort { get; set; }
    }
}
