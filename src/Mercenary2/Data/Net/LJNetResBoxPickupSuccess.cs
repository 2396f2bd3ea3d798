using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the index of the picked-up box good to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResBoxPickupSuccess : LJCharBoxAcquireGoodsResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharBoxAcquireGoodsResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPBoxPickupSuccessRes op = new LJDtPlayerMe.OPBoxPickupSuccessRes();
            op.PickupId = Index;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
