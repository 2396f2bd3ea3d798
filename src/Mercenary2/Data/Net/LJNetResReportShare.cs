/*
 * Tells the player-me data that a share-battle reply has come, by sending a new report-share
 * operation as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResReportShare : LJShareBattleResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJShareBattleResultCmd; }
        }
        public void ProcessMessage() 
        {
            // No field of this response is copied into the operation, so the receiver learns only
            // that the reply arrived.
            LJDtPlayerMe.OPReportShareRes data = new LJDtPlayerMe.OPReportShareRes();
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            return;
        }
        #endregion

    }
}
