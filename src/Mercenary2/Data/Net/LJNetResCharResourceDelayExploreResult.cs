using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the char resource delay explore result reply to the ResourceFight data as a change result.
    /// </summary>
    public class LJNetResCharResourceDelayExploreResult : LJCharResourceDelayExploreResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharResourceDelayExploreResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtResourceFight.OPCharResourceDelayExploreRes op = new LJDtResourceFight.OPCharResourceDelayExploreRes();
            op.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtResourceFight, op));
        }
    }
}
