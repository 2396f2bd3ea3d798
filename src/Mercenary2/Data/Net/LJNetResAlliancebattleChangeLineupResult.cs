/*
 * Copies the two line-ups the server returns after a line-up change into an op and passes it to
 * the alliance battle data as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the two saved alliance-world line-ups to the AllianceBattle data as a change result.
    /// </summary>
    public class LJNetResAlliancebattleChangeLineupResult : LJAllianceWorldChangeLineupResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldChangeLineupResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleChangLineupRes op = new LJDtAllianceBattle.OPAllianceBattleChangLineupRes();
            // Only these two fields are forwarded, not the whole reply, and the first and second
            // line-ups keep their order.
            op.lineHeroWarInfos1 = WarCharInfo1;
            op.lineHeroWarInfos2 = WarCharInfo2;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, op));
        }
    }
}
