/*
 * Turns the shop purchase reply into a shop operation. It copies the shop type, the item index and
 * the new count into that operation, which goes to the shop data as a change result.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResShopBuy : LJShopBuyGoodsResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJShopBuyGoodsResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtShop.OPShopBuyRes data = new LJDtShop.OPShopBuyRes();
            // An enum cast does no range check, so an unknown shop type number arrives as that
            // bare number.
            data.ShopType = (LJShopType)this.ShopType;
            data.ShopItemIndex = this.Index;
            data.CurNum = this.Num;
            // The shop id is cast to int, as the VIP-pay id is in the recharge handlers.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult((int)LJDataGlobal.IdDtShop, data));

            return;
        }
        #endregion

    }
}
