using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the Alliance data that the alliance was created (a change result).
    /// </summary>
    public class LJNetResAllianceCreate : LJAllianceCreateResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceCreateResultCmd; }
        }

        public void ProcessMessage()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceCreateRes()));
            // The player is now the new alliance's chairman.
            LJDtPlayer.OPAllianceCreateRes player = new LJDtPlayer.OPAllianceCreateRes();
            player.AllianceId = AllianceId;
            player.AllianceName = AllianceName;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, player));
        }
    }
}
