using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the arena reset cd reply to the Arena data as a change result.
    /// </summary>
    public class LJNetResArenaResetCd : LJArenaResetResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJArenaResetResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtArena.OPArenaResetCdResult op = new LJDtArena.OPArenaResetCdResult();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtArena, op));
        }
    }
}
