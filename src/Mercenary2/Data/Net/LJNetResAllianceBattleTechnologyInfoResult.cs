/*
 * Forwards the alliance technology list to the data side: ProcessMessage places TechnologyInfos on
 * an OPAllianceBattleTechnologyInfoRes and posts it as a query result to the AllianceBattle entry.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance technologies to the AllianceBattle data as a query result.
    /// </summary>
    public class LJNetResAllianceBattleTechnologyInfoResult : LJAllianceTechnologyInfoResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceTechnologyInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAllianceBattle.OPAllianceBattleTechnologyInfoRes op = new LJDtAllianceBattle.OPAllianceBattleTechnologyInfoRes();
            op.TechnologyInfos = TechnologyInfos;
            // op must be filled before this call, since the message is built around op rather than
            // this protocol's fields; this response instance is passed only as the sender.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAllianceBattle, op));
        }
    }
}
