/*
 * A request for player details that carries no field naming a player; only its type identifies it.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 获取玩家详细信息
    /// </summary>
    public class LJFriendGetCharInfosProtocol : LJClientSendProtocolBase
    {

        public LJFriendGetCharInfosProtocol()
        {

        }

    }
}
