using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource buy grab num result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceBuyGrabNumResult : LJCharResourceBuyGrabNumResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceBuyGrabNumResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceBuyGrabNumRes op = new LJDtResourceFight.OPCharResourceBuyGrabNumRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
