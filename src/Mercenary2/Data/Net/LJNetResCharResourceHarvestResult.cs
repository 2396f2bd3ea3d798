using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource harvest result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceHarvestResult : LJCharResourceHarvestResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceHarvestResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceHarvestRes op = new LJDtResourceFight.OPCharResourceHarvestRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
