using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char change photo reply to the Player data as a change result.
    /// </summary>
    public class LJNetResCharChangePhoto : LJCharChangeIconResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharChangeIconResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayer.OPCharChangePhotoRes op = new LJDtPlayer.OPCharChangePhotoRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
