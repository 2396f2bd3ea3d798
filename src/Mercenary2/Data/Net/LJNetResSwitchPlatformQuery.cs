/*
 * Forwards the platform-switch query reply to the platform-switch data. ProcessMessage wraps the
 * response in a query operation and posts it to the data target.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResSwitchPlatformQuery : LJPlatformSwitchQueryResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPlatformSwitchQueryResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtSwitchPlatform.OPSwitchPlatformQueryRes data = new LJDtSwitchPlatform.OPSwitchPlatformQueryRes();
            data.Res = this;

            // Although this reply answers a query, it is sent as a change result, like the other
            // two platform-switch replies.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtSwitchPlatform, data));

            return;
        }
        #endregion


    }
}
