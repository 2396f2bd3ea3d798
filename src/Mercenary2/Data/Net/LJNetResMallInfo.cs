/*
 * Passes the special shop info result to the shop data. ProcessMessage wraps the decoded response
 * in an OPMallInfoRes and sends it as a query result to IdDtShop. That is the same target the
 * purchase result uses, but through the query-result message.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMallInfo : LJShopSpecialInfoResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJShopSpecialInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtShop.OPMallInfoRes para = new LJDtShop.OPMallInfoRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtShop, para));
        }

        #endregion
    }
}
