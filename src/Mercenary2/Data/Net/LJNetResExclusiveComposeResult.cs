/*
 * Turns the server's exclusive compose reply into a data-layer message. ProcessMessage wraps this
 * response in a player-me compose operation and posts it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveComposeResult : LJExclusiveComposeResultProtocol, LJINetResponse
    {
         #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveComposeResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPExclusiveComposeRes data = new LJDtPlayerMe.OPExclusiveComposeRes();
            data.Res = this;

            // The response is the sender, and the player-me id is the data id carried with the
            // change.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            return;
        }
        #endregion
    }
}
