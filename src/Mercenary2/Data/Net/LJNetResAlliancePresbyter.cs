/*
 * Forwards the presbyter operation reply: ProcessMessage stores this whole response in an
 * OPAlliancePresbyterRes and sends it to the data target under the Alliance id as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance presbyter reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAlliancePresbyter : LJAlliancePresbyterOptResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAlliancePresbyterOptResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAlliancePresbyterRes op = new LJDtAlliance.OPAlliancePresbyterRes();
            // The op holds the response object itself, so the data side reads its fields from this
            // instance.
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
