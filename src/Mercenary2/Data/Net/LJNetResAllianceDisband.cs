/*
 * Turns the server's disband reply into two change-result messages for the data layer, one for the
 * alliance data and one for the local player's data, so that both stores learn the alliance is
 * gone.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the Alliance data that the alliance was disbanded (a change result).
    /// </summary>
    public class LJNetResAllianceDisband : LJAllianceDisbandResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceDisbandResultCmd; }
        }

        public void ProcessMessage()
        {
            // Neither op copies any field from the reply; the message type alone signals the
            // disband.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceDisbandRes()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtPlayer.OPAllianceDisbandRes()));
        }
    }
}
