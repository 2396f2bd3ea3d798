/*
 * Forwards the switch-code generation reply to the platform-switch data. ProcessMessage wraps the
 * response in a get-code operation and posts it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResSwitchPlatformGetCode : LJGeneratePlatformSwitchCodeResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGeneratePlatformSwitchCodeResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtSwitchPlatform.OPSwitchPlatformGetCodeRes data = new LJDtSwitchPlatform.OPSwitchPlatformGetCodeRes();
            data.Res = this;

            // This goes to the same platform-switch data id as the switch and query replies, and
            // the operation type keeps the three apart.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtSwitchPlatform, data));

            return;
        }
        #endregion


    }
}
