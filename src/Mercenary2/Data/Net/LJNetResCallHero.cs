using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the hero summoned from fragments to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResCallHero : LJHeroFragMergeResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroFragMergeResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPCallHeroRes op = new LJDtPlayerMe.OPCallHeroRes();
            op.Hero = HeroInfo;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
