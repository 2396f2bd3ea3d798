/*
 * Forwards the exclusive refresh reply to the plunder data. ProcessMessage wraps the response in a
 * plunder refresh operation and posts it as a query result, not as a change.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveRefreshResult : LJExclusiveRefreshResultProtocol, LJINetResponse
    {
         #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveRefreshResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlunder.OPExclusiveRefreshRes data = new LJDtPlunder.OPExclusiveRefreshRes();
            data.Res = this;

            // The plunder id is the target data id here, the same one the rob and rob-recode
            // replies use.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlunder, data));

             return;
        }
        #endregion
    }
}
