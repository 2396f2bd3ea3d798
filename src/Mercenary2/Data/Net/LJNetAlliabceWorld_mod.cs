/*
 * Handles five server responses: the maintenance state, and for PVE activities the fight start,
 * fight end, reward claim and quick sweep. Each class extends a generated protocol type that
 * carries the decoded fields and returns its own command code from ProtocolCode. In ProcessMessage
 * it wraps itself, or some of its fields, in an op result object from LJDtPlayerMe or
 * LJDtPVEFight. It then posts that object to MsgTarget.Data through LJGame.Instance.SendMessage as
 * a change result or a query result, addressed by a LJDataGlobal id.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{

    ///二级界面的协议
    ///维护-状态
    public class LJNetMaintenanceTimeResult : LJMaintenanceTimeResultProtocol, LJINetResponse
    {
        public LJNetMaintenanceTimeResult()
        {
        }

        /// <summary>
        /// Command code that ties this handler to the maintenance-time response; each class in this
        /// file returns a different one.
        /// </summary>
        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJMaintenanceTimeResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtPlayerMe.OPMaintenanceRes result = new LJDtPlayerMe.OPMaintenanceRes();
            result.Res = this;
            // The whole response reaches the player data (IdDtPlayerMe) through Res, posted as a
            // change result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, result));
        }
    }

    ///PVE界面协议
    ///PVE挑战出击
    public class LJNetResActivityFight : LJActivityFightPrepareResultProtocol, LJINetResponse
    {
        public LJNetResActivityFight()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJActivityFightPrepareResultCmd; }
        }
		///处理消息
		public void ProcessMessage()
        {
            // The fight-start response is wrapped in the PVE fight data's OPActivityFightBeginRes,
            // although the protocol and command code speak of a prepare step.
            LJDtPVEFight.OPActivityFightBeginRes opRes = new LJDtPVEFight.OPActivityFightBeginRes();
            opRes.Res = this;
            // Posted as a query result to the PVE fight data, not to the player data.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPVEFight, opRes));
        }
    }
    ///PVE挑战结束
    public class LJNetResActivityFightEnd : LJActivityFightEndResultProtocol, LJINetResponse
    {
        public LJNetResActivityFightEnd()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJActivityFightEndResultCmd; }
        }
        ///处理消息
        public void ProcessMessage()
        {
			// The same response goes out twice: first as a change result to the player data here,
			// then below as a query result to the PVE fight data, in that order.
			LJDtPlayerMe.OPActivityFightEndRes result = new LJDtPlayerMe.OPActivityFightEndRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, result));

            // A second wrapper over the same object, so both data sets see identical fields.
            LJDtPVEFight.OPActivityFightEndRes opRes = new LJDtPVEFight.OPActivityFightEndRes();
            opRes.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPVEFight, opRes));
        }
    }
    ///领取奖励
    public class LJNetResActivityRewardResult : LJOperatingActivityReceiveResultProtocol, LJINetResponse
    {
        public LJNetResActivityRewardResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJOperatingActivityReceiveResultCmd; }
        }
        ///处理消息
        public void ProcessMessage()
        {
			// Instead of passing the whole response, Changes, Id, Index and GoodsInfo are copied
			// one by one; Id and Index land in the lowercase id and index fields as they stand.
			LJDtPlayerMe.OPActivitCollectRewardsResult opRes = new LJDtPlayerMe.OPActivitCollectRewardsResult();
                opRes.Changes = this.Changes;
                opRes.id = this.Id;
                opRes.index = this.Index;
                opRes.GoodsInfo = this.GoodsInfo;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, opRes));
        }
    }
    ///快速扫荡
    public class LJNetResActivityWipeResult : LJActivitySweepResultProtocol, LJINetResponse
    {
        public LJNetResActivityWipeResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJActivitySweepResultCmd; }
        }

        ///处理消息
        public void ProcessMessage()
        {
            // The sweep result is passed whole through Res and goes to the player data as a change
            // result.
            LJDtPlayerMe.OPActivityWipeOutRes result = new LJDtPlayerMe.OPActivityWipeOutRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, result));
        }
    }

}
