/*
 * Turns the end-of-rob-fight reply into a plunder operation. ProcessMessage puts the response into
 * it and posts it to the data target; unlike the rob reply itself, this one goes as a change.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveRobFightEndResult : LJExclusiveRobFightEndResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveRobFightEndResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlunder.OPExclusiveRobFightEndRes data = new LJDtPlunder.OPExclusiveRobFightEndRes();
            // The response itself is stored, so the receiver reads the fight outcome from the
            // protocol fields.
            data.Res = this;

            // It goes to the plunder data as a change result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlunder, data));

            return;
        }
        #endregion

    }
}
