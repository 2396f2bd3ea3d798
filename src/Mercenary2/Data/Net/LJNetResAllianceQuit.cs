/*
 * Reacts to the server's leave-alliance reply by sending two change results, one to the alliance
 * data and one to the local player's data, so that both record the exit.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Tells the Alliance data that the player left the alliance (a change result).
    /// </summary>
    public class LJNetResAllianceQuit : LJAllianceExitResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceExitResultCmd; }
        }

        public void ProcessMessage()
        {
            // The alliance data is told first and the player data second; neither op copies
            // anything from the reply.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, new LJDtAlliance.OPAllianceQuitRes()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, new LJDtPlayer.OPAllianceQuitRes()));
        }
    }
}
