/*
 * Forwards the shop information reply to the shop data. ProcessMessage wraps the response in a
 * shop-store operation and posts it to the data target.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResShopStore : LJShopInfoResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJShopInfoResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtShop.OPShopStoreRes data = new LJDtShop.OPShopStoreRes();
            // Unlike the purchase reply, which copies single fields, this one hands over the whole
            // response.
            data.Res = this;

            // It goes to the shop data as a query result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtShop, data));

            return;
        }
        #endregion
    }
}
