/*
 * Forwards the platform-switch reply to the platform-switch data. ProcessMessage wraps the
 * response in a switch operation and posts it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResSwitchPlatform : LJPlatformSwitchResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPlatformSwitchResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtSwitchPlatform.OPSwitchPlatformRes data = new LJDtSwitchPlatform.OPSwitchPlatformRes();
            data.Res = this;

            // The receiver gets the response object itself through Res.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtSwitchPlatform, data));

            return;
        }
        #endregion


    }
}
