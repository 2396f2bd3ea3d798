using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the box draw reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResBoxDraw : LJCharBoxDrawResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBoxDrawResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPBoxDrawRes op = new LJDtPlayerMe.OPBoxDrawRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
