using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char info change reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResCharInfoChange : LJCharChangeResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharChangeResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPVipChange op = new LJDtPlayerMe.OPVipChange();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
