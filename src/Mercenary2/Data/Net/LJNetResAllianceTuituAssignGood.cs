using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance tuitu assign good reply to the AllianceTuitu data as a change result.
    /// </summary>
    public class LJNetResAllianceTuituAssignGood : LJAllianceWarAssignGoodsResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarAssignGoodsResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.OPAllianceTuituAssignGoodRes op = new LJDtAllianceTuitu.OPAllianceTuituAssignGoodRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
