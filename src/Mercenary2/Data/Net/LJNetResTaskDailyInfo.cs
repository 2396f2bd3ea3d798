/*
 * Forwards the daily-task list reply to the task data. ProcessMessage wraps the response in a
 * daily-info operation and posts it to the data target as a query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResTaskDailyInfo : LJGetDailyTaskInfosResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetDailyTasksResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtTask.OPTaskDailyInfoRes data = new LJDtTask.OPTaskDailyInfoRes();
            data.Res = this;

            // The getter above returns LJGetDailyTasksResultCmd, a name that differs from this
            // class's base protocol name.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtTask, data));

            return;
        }
        #endregion
    }
}
