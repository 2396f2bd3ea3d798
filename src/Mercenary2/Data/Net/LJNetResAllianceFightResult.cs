/*
 * Wraps the alliance-world fight result reply in an op and delivers it to the alliance battle data
 * as a query result rather than a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance-world fight result to the AllianceBattle data as a query result.
    /// </summary>
    public class LJNetResAllianceFightResult : LJAllianceWorldFightInfoResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceBattle.OpAllianceFightResultRes op = new LJDtAllianceBattle.OpAllianceFightResultRes();
            // The op holds this whole reply object, so the receiving data reads the fight info
            // straight from its protocol fields.
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, op));
        }
    }
}
