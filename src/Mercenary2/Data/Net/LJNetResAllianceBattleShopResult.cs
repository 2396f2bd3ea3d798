/*
 * Turns an incoming alliance-world shop result into a data update: ProcessMessage packs the
 * protocol's Items and PlayerItems onto a QPAllianceBattleShopRes and posts it to the Data target.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance-world shop list to the AllianceBattle data as a query result.
    /// </summary>
    public class LJNetResAllianceBattleShopResult : LJAllianceWorldShopResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldShopResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleShopRes op = new LJDtAllianceBattle.QPAllianceBattleShopRes();
            op.Items = Items;
            op.PlayerItems = PlayerItems;
            // Wrapped in LJMsgDtOpSetQueryResult and keyed by IdDtAllianceBattle; this response
            // object is passed as the sender, and op must be filled before this call since the
            // message is built around it.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, op));
        }
    }
}
