using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the city box reply to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResCityBox : LJCharPickCityBoxResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharPickCityBoxResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPGetCityBoxInfoRes op = new LJDtPlayerMe.OPGetCityBoxInfoRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
