using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the first time the player entered the alliance war to the AllianceTuitu data as a change result.
    /// </summary>
    public class LJNetResAllianceTuituEnter : LJAllianceFightEnterResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceFightEnterResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceTuitu.OPAllianceTuituEnterRes op = new LJDtAllianceTuitu.OPAllianceTuituEnterRes();
            op.FirstEnterTime = FirstTime;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceTuitu, op));
        }
    }
}
