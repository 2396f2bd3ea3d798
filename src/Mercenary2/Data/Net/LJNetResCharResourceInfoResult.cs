using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource info result reply to the ResourceFight data as a query result.
    /// </summary>
    public class LJNetResCharResourceInfoResult : LJCharResourceInfoResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceInfoRes op = new LJDtResourceFight.OPCharResourceInfoRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
