namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Base of every message the client sends. fReConnect is the number of seconds to wait for a
    /// reply before the reconnect dialog shows; zero or less sends without waiting.
    /// </summary>
    public class LJClientSendProtocolBase
    {
        public float fReConnect = 4f;
    }
}
