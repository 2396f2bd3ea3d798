using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource war recode result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceWarRecodeResult : LJCharResourceWarRecodeResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceWarRecodeResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceWarRecodeRes op = new LJDtResourceFight.OPCharResourceWarRecodeRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
