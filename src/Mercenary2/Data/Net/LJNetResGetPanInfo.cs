/*
 * Passes the exchange get-info reply to the Pan data as a query result, with the protocol object
 * wrapped in a QPPanInfoRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;


namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResGetPanInfo : LJExchangeGetInfoResultProtocol, LJINetResponse
    {

        public LJNetResGetPanInfo()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJExchangeGetInfoResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            // The QP wrapper carries the whole reply through Res, so the Pan data reads the fields
            // straight from the protocol object.
            LJDtPan.QPPanInfoRes res = new LJDtPan.QPPanInfoRes();
            res.Res = this;
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPan, new LJDtOperationParam[] { res }));
        }
    }
}
