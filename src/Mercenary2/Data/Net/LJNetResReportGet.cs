/*
 * Turns the battle-report reply into a player-me report operation. ProcessMessage puts the
 * response into it and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResReportGet : LJGetBattleReportResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJGetBattleReportResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPReportGetResult data = new LJDtPlayerMe.OPReportGetResult();
            data.Res = this;

            // The player-me data gets the whole report response through the operation's Res field.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            return;
        }
        #endregion
    }
}
