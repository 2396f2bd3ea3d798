/*
 * Turns the server's hero contact activation reply into an operation for the PlayerMe data.
 * ProcessMessage copies the hero id and the already active contacts into an OPHeroContactActiveRes
 * and sends it as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes a hero's active contacts to the PlayerMe data as a change result.
    /// </summary>
    public class LJNetResAtiveHeroResult : LJHeroContactActiveResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroContactActiveResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPHeroContactActiveRes op = new LJDtPlayerMe.OPHeroContactActiveRes();
            op.heroId = HeroId;
            op.AlreadyActiveContacts = AlreadyActiveContacts;
            // Only these two fields are passed on, not the whole reply.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, op));
        }
    }
}
