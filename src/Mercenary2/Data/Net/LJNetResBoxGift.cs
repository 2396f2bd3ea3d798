/*
 * Turns the award reply into an OPBoxGiftRes for the Award data. ProcessMessage keeps the message
 * itself and its master task award as they are, reshapes the PVE star awards into plain lists, and
 * sends the result as a query result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the box gift reply to the Award data as a query result.
    /// </summary>
    public class LJNetResBoxGift : LJCharUpdateAwardResultProtocol, LJINetResponse
    {
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharUpdateAwardResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAward.OPBoxGiftRes op = new LJDtAward.OPBoxGiftRes();
            op.pNetCmd = this;
            op.MasterAward = MasterTaskAward;
            if (PveStarAward != null)
            {
                // A new dictionary is built only when PveStarAward is present, so PveStarGift is
                // left untouched for a reply without star awards.
                op.PveStarGift = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
                foreach (var star in PveStarAward)
                {
                    // Every star key is kept even when its entry is null; that key then maps to
                    // null instead of being dropped, so readers of PveStarGift must allow null
                    // lists.
                    op.PveStarGift[star.Key] = star.Value != null ? star.Value.StarAwards : null;
                }
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtAward, op));
        }
    }
}
