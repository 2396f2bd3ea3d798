/*
 * Turns the exclusive up-star reply into a data-layer message. ProcessMessage wraps the response
 * in a player-me up-star operation and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveUpStarResult : LJExclusiveUpStarResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveUpStarResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtPlayerMe.OPExclusiveUpStarRes data = new LJDtPlayerMe.OPExclusiveUpStarRes();
            data.Res = this;

            // The response is both the sender and the payload, and the player-me id is the target
            // data id.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            return;
        }
        #endregion

    }
}
