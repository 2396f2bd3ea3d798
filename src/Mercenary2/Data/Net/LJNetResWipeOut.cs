/*
 * Turns the sweep reply into a player-me wipe-out operation. ProcessMessage puts the response into
 * it and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResWipeOut : LJSweepResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJSweepResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtPlayerMe.OPWipeOutRes data = new LJDtPlayerMe.OPWipeOutRes();
            data.Res = this;
            // The whole response is handed over, so the sweep results are read from the protocol
            // fields.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion
    }
}
