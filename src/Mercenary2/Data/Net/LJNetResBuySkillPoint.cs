using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the buy skill point reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResBuySkillPoint : LJCharBuySkillPointResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBuySkillPointResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPBuySkillPointRes op = new LJDtPlayerMe.OPBuySkillPointRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
