namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Login reply: the account and character ids, the key for later relogins and the chat
    /// server address.
    /// </summary>
    public class LJClientLoginResultProtocol : LJClientReicveProtocolBase
    {
        public long UserId { get; set; }

        public string CharId { get; set; }

        public string ValidateKey { get; set; }

        public int ConnectType { get; set; }

        public string FastKey { get; set; }

        public string ChatServerIp { get; set; }

        public int ChatServerPort { get; set; }
    }
}
