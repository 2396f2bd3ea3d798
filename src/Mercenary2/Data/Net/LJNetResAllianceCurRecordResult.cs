/*
 * Turns the running world battle's records reply into a change operation: ProcessMessage sets the
 * WorldRecords field on a new OPAllianceCurRecordRes and sends it to the data target under the
 * AllianceBattle id.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the running world battle's records to the AllianceBattle data as a change result.
    /// </summary>
    public class LJNetResAllianceCurRecordResult : LJAllianceWorldCurRecordResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldCurRecordResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceCurRecordRes op = new LJDtAllianceBattle.OPAllianceCurRecordRes();
            // Only WorldRecords is set on the op, unlike the handlers that hand the whole response
            // over as Res.
            op.WorldRecords = WorldRecords;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, op));
        }
    }
}
