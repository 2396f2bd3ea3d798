using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance tuitu cur fight player reply to the AllianceTuitu data as a change result.
    /// </summary>
    public class LJNetResAllianceTuituCurFightPlayer : LJAllianceWarCurFighterInfoResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWarCurFighterInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.OPAllianceTuituCurFightPlayerRes op = new LJDtAllianceTuitu.OPAllianceTuituCurFightPlayerRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
