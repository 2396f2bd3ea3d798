using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance join reply to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceJoin : LJAllianceJoinResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceJoinResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceJoinRes op = new LJDtAlliance.OPAllianceJoinRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
            // A request to join leaves the player outside (the server sends alliance 0).
            LJDtPlayer.OPAllianceJoinRes player = new LJDtPlayer.OPAllianceJoinRes();
            player.AllianceId = AllianceId;
            player.AllianceName = AllianceName;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, player));
        }
    }
}
