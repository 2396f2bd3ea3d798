using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance setting reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceSetting : LJAllianceSettingResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceSettingResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceSettingRes op = new LJDtAlliance.OPAllianceSettingRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
