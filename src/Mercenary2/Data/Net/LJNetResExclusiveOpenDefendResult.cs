/*
 * Turns the exclusive open-defend reply into a data-layer message. ProcessMessage wraps the
 * response in a player-me operation and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveOpenDefendResult : LJExclusiveOpenDefendResultProtocol, LJINetResponse
    {
         #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveOpenDefendResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtPlayerMe.OPExclusiveOpenDefendRes data = new LJDtPlayerMe.OPExclusiveOpenDefendRes();
            data.Res = this;

            // The player-me id goes with the change, so this reply lands in the same data as the
            // compose and improve replies.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            return;
        }
        #endregion
    }
}
