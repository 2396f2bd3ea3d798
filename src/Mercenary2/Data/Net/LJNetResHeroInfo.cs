/*
 * Passes the hero infos reply to the PlayerMe data, wrapping the protocol object in an
 * LJDtPlayer.OPHeroRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResHeroInfo : LJHeroInfosResultProtocol, LJINetResponse
    {
        public LJNetResHeroInfo()
        {
        }

        #region LJINetResponse 成员

        public global::Cymevel.MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJHeroInfosResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtPlayer.OPHeroRes op = new LJDtPlayer.OPHeroRes();
            op.Res = this;
            // Sent as a query result, unlike the hero improve replies, which go to the same data
            // id as change results.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
        }
    }
}
