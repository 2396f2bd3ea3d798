/*
 * Passes the special shop purchase result to the shop data. ProcessMessage wraps the decoded
 * response in an OPMallBuyRes and sends it to IdDtShop as a change result rather than a query
 * result, with the full response carried in Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMallBuy : LJShopSpecialBuyGoodsResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJShopSpecialBuyGoodsResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtShop.OPMallBuyRes para = new LJDtShop.OPMallBuyRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtShop, para));
        }

        #endregion
    }
}
