namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A player was taken off the blacklist.
    /// </summary>
    public class LJChatRemoveBlacklistResultProtocol : LJClientReicveProtocolBase
    {
    }
}
