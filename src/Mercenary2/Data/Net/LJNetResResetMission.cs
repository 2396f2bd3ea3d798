/*
 * Turns the PVE reset-mission reply into a player-me operation. ProcessMessage puts the response
 * into it and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResResetMission : LJPVEResetMissionResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPVEResetMissionResultCmd; }
        }
        public void ProcessMessage()
        {
            LJDtPlayerMe.OPResetMissionRes data = new LJDtPlayerMe.OPResetMissionRes();
            data.Res = this;
            // The receiver reads the reset details from the response object stored in Res.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion
    }
}
