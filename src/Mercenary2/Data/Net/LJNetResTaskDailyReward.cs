using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Handles the daily task reward reply.
    /// </summary>
    public class LJNetResTaskDailyReward : LJGetDailyTaskAwardResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetDailyTaskAwardResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtTask.OPTaskDailyRewardRes data = new LJDtTask.OPTaskDailyRewardRes();
            // The reply is attached unchanged.
            data.Res = this;

            // It goes to the task data as a change result; the task lists come to the same data as
            // query results.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, data));

            return;
        }
        #endregion

    }
}
