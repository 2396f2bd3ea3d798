using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char rename reply to the Player data as a change result.
    /// </summary>
    public class LJNetResCharRename : LJCharRenameResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharRenameResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayer.OPCharRenameRes op = new LJDtPlayer.OPCharRenameRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
