/*
 * Forwards the alliance war information reply: ProcessMessage puts this response into a
 * QPAllianceTuituRes and sends it to the data target under the AllianceTuitu id as a query result,
 * not a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance war chapters to the AllianceTuitu data as a query result.
    /// </summary>
    public class LJNetResAllianceTuitu : LJAllianceWarInfosResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.QPAllianceTuituRes op = new LJDtAllianceTuitu.QPAllianceTuituRes();
            // This op's field is the lowercase res, unlike the Res field on the Alliance ops.
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
