/*
 * Passes the guide-finish reply to the Guide data as a query result wrapped in a QPGuideRes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResGuideFinish : LJCharGuideFinishResultProtocol, LJINetResponse
    {

        public LJNetResGuideFinish()
        {

        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJCharGuideFinishResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtGuide.QPGuideRes res = new LJDtGuide.QPGuideRes();
            res.Res = this;
            // Although this answers a finish request, it is set on the guide data as a query
            // result, not a change result.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtGuide, new LJDtOperationParam[] { res }));
        }
    }
}
