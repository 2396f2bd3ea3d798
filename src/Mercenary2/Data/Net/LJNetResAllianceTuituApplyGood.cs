using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the AllianceTuitu data that the application for a good went through (a change result).
    /// </summary>
    public class LJNetResAllianceTuituApplyGood : LJAllianceWarApplyGoodsResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarApplyGoodsResultCmd; }
        }

        public void ProcessMessage()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceTuitu, new LJDtAllianceTuitu.QPAllianceTuituApplyGoodRes()));
        }
    }
}
