/*
 * Forwards the master-task list reply to the task data. ProcessMessage wraps the response in a
 * main-info operation and posts it to the data target as a query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResTaskMainInfo : LJGetMasterTasksResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetMasterTasksResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtTask.OPTaskMainInfoRes data = new LJDtTask.OPTaskMainInfoRes();
            data.Res = this;

            // The daily list reaches the same task data id, and the operation type tells the two
            // lists apart.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtTask, data));

            return;
        }
        #endregion
    }
}
