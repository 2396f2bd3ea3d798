/*
 * Turns the sign-in reply into a player-me sign operation. ProcessMessage puts the response into
 * it and sends it to the data target as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResSign : LJCharSigninResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharSigninResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPSignRes data = new LJDtPlayerMe.OPSignRes();
            data.Res = this;
            // The player-me id is the target, so sign-in results share the data that equipment and
            // mission replies update.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion
    }
}
