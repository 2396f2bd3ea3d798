using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance get infos reply to the Alliance data as a query result.
    /// </summary>
    public class LJNetResAllianceGetInfos : LJAllianceGetInfosResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceGetInfosResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceBeforRes op = new LJDtAlliance.OPAllianceBeforRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
