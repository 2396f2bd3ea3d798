/*
 * Turns the master-task award reply into a task operation. ProcessMessage puts the response into
 * it and sends it to the task data as a change, not as a query.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResTaskMainReward : LJGetMasterTaskAwardResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetMasterTaskAwardResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtTask.OPTaskMainRewardRes data = new LJDtTask.OPTaskMainRewardRes();
            // The receiver reads the award details from the response object stored in Res.
            data.Res = this;

            // Like the daily reward reply, it goes to the task data as a change result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtTask, data));

            return;
        }
        #endregion

    }
}
