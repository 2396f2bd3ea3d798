/*
 * Turns each alliance-world battle response from the server into a message for the
 * LJDtAllianceBattle data. Every class extends the generated protocol type that holds the decoded
 * fields and returns its own command code from ProtocolCode. ProcessMessage builds the matching
 * LJDtAllianceBattle result object and posts it with LJGame.Instance.SendMessage to
 * MsgTarget.Data. Responses for records, enrollment, donation info, fight start and end, shop
 * items and player state go out as query results, while enrollment changes, cooldown clearing,
 * declarations, donations and replays go out as change results. Some handlers copy chosen fields;
 * others pass the whole response through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Query handler for the alliance's world records; only the WorldRecords list is forwarded.
    /// </summary>
    public class LJNetResAllianceBattleAllianceRecordResult : LJAllianceWorldRecordsResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleAllianceRecordResult()
        {
        }

        /// <summary>
        /// Command code that identifies the response this class handles; each of the fourteen
        /// classes in this file returns a different one.
        /// </summary>
        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldRecordsResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleAllianceRecordRes result = new LJDtAllianceBattle.QPAllianceBattleAllianceRecordRes();
            result.WorldRecords = this.WorldRecords;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Reports the outcome of a change to an enrollment state: the data layer gets the new
    /// EnrollNum and EnrollState together with the CharId they apply to.
    /// </summary>
    public class LJNetResAllianceBattleChangeStateResult : LJAllianceWorldChangeStateResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleChangeStateResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldChangeStateResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleChangeJoinStateRes result = new LJDtAllianceBattle.OPAllianceBattleChangeJoinStateRes();
            result.EnrollNum = this.EnrollNum;
            result.EnrollState = this.EnrollState;
            result.CharId = this.CharId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Result of clearing the donation cooldown; forwards the new CoolDownTime and the limit flag
    /// as a change result.
    /// </summary>
    public class LJNetResAllianceBattleClearDonatCDeResult : LJAllianceWorldClearCDResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleClearDonatCDeResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldClearCDResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleClearDonateCDRes result = new LJDtAllianceBattle.OPAllianceBattleClearDonateCDRes();
            result.CoolDownTime = this.CoolDownTime;
            // IsLimit on the response maps to the IsLimmit field of the result, spelled as it
            // stands.
            result.IsLimmit = this.IsLimit;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Shares LJAllianceWorldInfoResultProtocol with the world-info handler, so a declaration
    /// answer carries the same fields as a world-info answer. Only the command code and the message
    /// kind tell them apart: this one is a change result, the info one a query result.
    /// </summary>
    public class LJNetResAllianceBattleDeclareResult : LJAllianceWorldInfoResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleDeclareResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDeclareResultCmd; }
        }
		
        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleDeclareRes result = new LJDtAllianceBattle.OPAllianceBattleDeclareRes();
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Extends LJEmptyResultProtocol, so there is nothing to copy.
    /// </summary>
    public class LJNetResAllianceBattleDonateItemResult : LJEmptyResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleDonateItemResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDonateItemResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // The result object is sent with no fields set; its arrival as a change result is all
            // the data layer receives for a finished item donation.
            LJDtAllianceBattle.OPAllianceBattleDonateItemRes result = new LJDtAllianceBattle.OPAllianceBattleDonateItemRes();
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Uses the donation-info protocol type but answers the donate command. Besides the six fields
    /// the info query forwards, it also passes Honour.
    /// </summary>
    public class LJNetResAllianceBattleDonateResult : LJAllianceWorldDonationInfoResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleDonateResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDonateResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleDonateRes result = new LJDtAllianceBattle.OPAllianceBattleDonateRes();
            result.IsLimmit = this.IsLimit;
            // MoreDonation and MostDonation become IsMoreDonation and IsMostDonation on the
            // result; the stone ids travel alongside them.
            result.IsMoreDonation = this.MoreDonation;
            result.IsMostDonation = this.MostDonation;
            result.MoreStoneId = this.MoreStoneId;
            result.MostStoneId = this.MostStoneId;
            result.CoolDownTime = this.CoolDownTime;
            result.Honour = this.Honour;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Query counterpart of the donate handler over the same protocol type: it copies the same six
    /// donation fields but not Honour, and posts a query result instead of a change result.
    /// </summary>
    public class LJNetResAllianceBattleDonationInfoResult : LJAllianceWorldDonationInfoResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleDonationInfoResult()
        {
        }


        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldDonationInfoResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleDonationInfoRes result = new LJDtAllianceBattle.QPAllianceBattleDonationInfoRes();
            result.CoolDownTime = this.CoolDownTime;
            result.IsMoreDonation = this.MoreDonation;
            result.IsMostDonation = this.MostDonation;
            result.IsLimmit = this.IsLimit;
            result.MoreStoneId = this.MoreStoneId;
            result.MostStoneId = this.MostStoneId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Forwards only the EnrollInfo list, as a query result.
    /// </summary>
    public class LJNetResAllianceBattleEnrollInfoResult : LJAllianceWorldEnrollInfoResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleEnrollInfoResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldEnrollInfoResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleEnrollInfoRes result = new LJDtAllianceBattle.QPAllianceBattleEnrollInfoRes();
            result.EnrollInfo = this.EnrollInfo;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
	/// <summary>
	/// 战斗结束协议
	/// </summary>
    public class LJNetResAllianceBattleFightEndResult : LJAllianceWorldFighteEndResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleFightEndResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightEndResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleFightEndRes result = new LJDtAllianceBattle.QPAllianceBattleFightEndRes();
            // The whole fight-end response is attached through Res and posted as a query result,
            // not a change result.
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
	/// <summary>
	/// 战斗开始(准备)结果
	/// </summary>
    public class LJNetResAllianceBattleFightPrepareResult : LJAllianceWorldFightPrepareResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleFightPrepareResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            // The command code reads LJAllianceWorldPrepareResultCmd, without the Fight that
            // appears in the protocol and class names.
            get { return LJProtocolCode.LJAllianceWorldPrepareResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattleFightPrepareRes result = new LJDtAllianceBattle.QPAllianceBattleFightPrepareRes();
            // The whole prepare response goes through Res as a query result.
            result.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Forwards only FightReplay, posted as a change result.
    /// </summary>
    public class LJNetResAllianceBattleFightReplayResult : LJAllianceWorldFightReplayResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattleFightReplayResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightReplayResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleFightReplayRes result = new LJDtAllianceBattle.OPAllianceBattleFightReplayRes();
            result.FightReplay = this.FightReplay;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
	///可购买的道具信息
    public class LJNetResAllianceBattlePeopleShopInfo : LJAllianceWorldShopInfoResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattlePeopleShopInfo()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldShopInfoResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            // Shop info is wrapped in OPAllianceBattleNumRes: the response's Items go into its
            // PlayerItems field, and the whole is posted as a query result.
            LJDtAllianceBattle.OPAllianceBattleNumRes result = new LJDtAllianceBattle.OPAllianceBattleNumRes();
            result.PlayerItems = this.Items;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
	///玩家战斗记录
    public class LJNetResAllianceBattlePlayerRecordResult : LJAllianceWorldFightRecordsResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattlePlayerRecordResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldFightRecordsResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattlePlayerRecordRes result = new LJDtAllianceBattle.QPAllianceBattlePlayerRecordRes();
            // Forwards only the FightRecords list, as a query result.
            result.FightRecords = this.FightRecords;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }

    /// <summary>
    /// Sends the player's StateInfo and the EnemyStateInfo together in one query result, so both
    /// sides arrive in the same message.
    /// </summary>
    public class LJNetResAllianceBattlePlayerStateInfoResult : LJAllianceWorldPlayerStateInfoResultProtocol, LJINetResponse
    {
        public LJNetResAllianceBattlePlayerStateInfoResult()
        {
        }

        override
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceWorldPlayerStateInfoResultCmd; }
        }

        //处理消息
        public void ProcessMessage()
        {
            LJDtAllianceBattle.QPAllianceBattlePlayerStateInfoRes result = new LJDtAllianceBattle.QPAllianceBattlePlayerStateInfoRes();
            result.StateInfo = this.StateInfo;
            result.EnemyStateInfo = this.EnemyStateInfo;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, result));
        }
    }
}
