/*
 * Passes the activity-infos reply to the PlayerMe data as an every-day-fight query result,
 * wrapping the protocol object itself in a QPGetEveryDayFightRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResEveryDayFight : LJActivityInfosResultProtocol, LJINetResponse
    {
        public LJNetResEveryDayFight()
        {
        }
        #region

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJActivityInfosResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtPlayerMe.QPGetEveryDayFightRes res = new LJDtPlayerMe.QPGetEveryDayFightRes();

            res.Res = this;
            // Uses a query-result message, so the PlayerMe data takes this as the answer to a
            // query rather than as a change.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { res }));
        }
    }
}
