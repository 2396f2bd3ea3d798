/*
 * Request object built on LJFriendGetAwardMoreProtocol; its ProtocolCode is always
 * LJFriendGetAwardMoreCmd, and ToMessage returns the same instance, typed as
 * LJClientSendProtocolBase.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetReqFSGetAllReward : LJFriendGetAwardMoreProtocol, LJINetRequest
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJFriendGetAwardMoreCmd; }
        }

        public LJClientSendProtocolBase ToMessage()
        {
            return this;
        }
    }
}
