/*
 * Turns a received damage-list result into a query result for the data layer: ProcessMessage wraps
 * this object in a QPAllianceWarDamageRes and sends it to the Data target under the
 * IdDtAllianceTuitu id.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes one mission's damage list to the AllianceTuitu data as a query result.
    /// </summary>
    public class LJAllianceWarDamage : LJAllianceWarDamageListResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarDamageListResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.QPAllianceWarDamageRes op = new LJDtAllianceTuitu.QPAllianceWarDamageRes();
            // The result holds a reference to this response, so the receiver reads these same
            // fields.
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
