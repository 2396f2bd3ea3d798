using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance tuitu apply good queue reply to the AllianceTuitu data as a query result.
    /// </summary>
    public class LJNetResAllianceTuituApplyGoodQueue : LJAllianceWarGoodsApplyListResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarGoodsApplyListResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.QPAllianceTuituApplyGoodQueueRes op = new LJDtAllianceTuitu.QPAllianceTuituApplyGoodQueueRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
