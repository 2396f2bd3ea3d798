using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the draw gift reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResDrawGift : LJCharDrawGiftResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharDrawGiftResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPDrawGiftRes op = new LJDtPlayerMe.OPDrawGiftRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
