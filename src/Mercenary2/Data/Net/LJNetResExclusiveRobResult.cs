/*
 * Forwards the exclusive rob reply to the plunder data. ProcessMessage wraps the response in a
 * plunder rob operation and posts it to the data target as a query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveRobResult : LJExclusiveRobResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveRobResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlunder.OPExclusiveRobRes data = new LJDtPlunder.OPExclusiveRobRes();
            data.Res = this;

            // The fight-end reply later reaches the same plunder data as a change result, not as a
            // query.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlunder, data));

            return;
        }
        #endregion

    }
}
