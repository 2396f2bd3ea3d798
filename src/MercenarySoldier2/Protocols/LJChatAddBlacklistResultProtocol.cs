namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A player was put on the blacklist.
    /// </summary>
    public class LJChatAddBlacklistResultProtocol : LJClientReicveProtocolBase
    {
    }
}
