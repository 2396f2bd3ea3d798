/*
 * Handles the alliance-world shop purchase response by copying the bought items and the Honour
 * value into an OPAllianceBattleShopBuyRes. The result is then sent to the LJDtAllianceBattle data
 * as a change result.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResAllianceBattleShopBuyResult : LJAllianceWorldShopBuyResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleShopBuyResult()
        {

        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldShopBuyResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleShopBuyRes result = new LJDtAllianceBattle.OPAllianceBattleShopBuyRes();
            // The lowercase items field is copied under the same name; nothing else from the
            // response besides Honour is forwarded.
            result.items = this.items;
            result.Honour = this.Honour;//目前战功存放至LJAllianceWorldShopBuyResultProtocol中
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
}
