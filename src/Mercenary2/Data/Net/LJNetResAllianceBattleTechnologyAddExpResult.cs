/*
 * Relays a technology exp gain to the data side: ProcessMessage sets Id, Stars and Exp on an
 * OPAllianceBattleTechnologyAddExpRes and sends it to the Data target for the AllianceBattle
 * entry.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the technology's new stars and exp to the AllianceBattle data as a change result.
    /// </summary>
    public class LJNetResAllianceBattleTechnologyAddExpResult : LJAllianceTechnologyAddExpResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceTechnologyAddExpResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleTechnologyAddExpRes op = new LJDtAllianceBattle.OPAllianceBattleTechnologyAddExpRes();
            op.Id = Id;
            op.Stars = Stars;
            op.Exp = Exp;
            // Uses LJMsgDtOpSetChangeResult, whereas the shop and technology-info responses here
            // post LJMsgDtOpSetQueryResult; all three address IdDtAllianceBattle.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, op));
        }
    }
}
