using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the equipment put on in one go to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResEquipShortCut : LJHeroAutoPutOnEquResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroAutoPutOnEquResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPEquipShortCutRes op = new LJDtPlayerMe.OPEquipShortCutRes();
            op.res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
