using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource increase out put result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceIncreaseOutPutResult : LJCharResourceIncreaseOutPutResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceIncreaseOutPutResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceIncreaseOutPutRes op = new LJDtResourceFight.OPCharResourceIncreaseOutPutRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
