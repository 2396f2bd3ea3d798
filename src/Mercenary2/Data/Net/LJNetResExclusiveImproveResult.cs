/*
 * Turns the exclusive improve reply into a data-layer message. ProcessMessage wraps this response
 * in a player-me improve operation and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveImproveResult : LJExclusiveImproveResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveImproveResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtPlayerMe.OPExclusiveImproveRes data = new LJDtPlayerMe.OPExclusiveImproveRes();
            // The operation stores the response itself, so any field the receiver needs must
            // already be filled in by the protocol base.
            data.Res = this;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            return;
        }
        #endregion

    }
}
