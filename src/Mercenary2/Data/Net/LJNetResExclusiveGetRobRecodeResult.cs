/*
 * Forwards the exclusive rob-recode reply to the plunder data, not to the player-me data.
 * ProcessMessage wraps the response in a plunder operation and posts it to the data target as a
 * query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveGetRobRecodeResult : LJExclusiveGetRobRecodeResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveGetRobRecodeResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlunder.OPExclusiveGetRobRecodeRes data = new LJDtPlunder.OPExclusiveGetRobRecodeRes();
            // The receiver gets the response object itself and reads the record entries from it.
            data.Res = this;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlunder, data));

            return;
        }
        #endregion
    }
}
