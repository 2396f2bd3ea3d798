using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Handles the alliance-world info and join-request responses for the LJDtAllianceBattle data.
    /// The info response is passed whole through Res as a query result, while the join response
    /// forwards only RequestNum as a change result.
    /// </summary>
    public class LJNetAllianceBattleInfoResult:LJAllianceWorldInfoResultProtocol,LJINetResponse
    {
        public LJNetAllianceBattleInfoResult()
        {
        }
        /// <summary>
        /// Command code that matches this handler to the world-info response.
        /// </summary>
        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldInfoResultCmd; }
        }
        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleInfoRes result = new LJDtAllianceBattle.QPAllianceBattleInfoRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    public class LJNetAllianceBattleJoinResult : LJAllianceWorldRequestResultProtocol, LJINetResponse
    {
        public LJNetAllianceBattleJoinResult()
        {

        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldRequestResultCmd; }
        }
        //处理消息
        public void ProcessMessage()
        {
            // Only RequestNum is copied into the join result; the response object itself is not
            // attached.
            LJDtAllianceBattle.OPAllianceBattleJoinRes result = new LJDtAllianceBattle.OPAllianceBattleJoinRes();
            result.RequestNum = this.RequestNum;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
}
