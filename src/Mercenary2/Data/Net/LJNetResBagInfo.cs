using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the bag info reply to the PlayerMe data as a query result.
    /// </summary>
    public class LJNetResBagInfo : LJCharBagInfosResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBagInfosResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPBagRes op = new LJDtPlayerMe.OPBagRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
