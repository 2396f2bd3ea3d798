/*
 * Turns the warehouse use-item reply into a player-me operation and picks the operation by item
 * type. Shop-goods items become a box operation, and every other type becomes a bag operation.
 * Both go to the player-me data as change results.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResUseBagItem : LJWarehouseUseItemResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJWarehouseUseItemResultCmd; }
        }
        public void ProcessMessage() 
        {
            // Only the ShopGoods type takes the box path, so an item type added later falls to the
            // bag branch unless this test is changed.
            if (this.ItemType == LJItemTypeEnum.ShopGoods)
            {
                LJDtPlayerMe.OPUseBoxItemRes data = new LJDtPlayerMe.OPUseBoxItemRes();
                data.Res = this;

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            }
            else
            { 
                // Both branches carry the same response and use the same target, so the receiver
                // can tell them apart only by operation type.
                LJDtPlayerMe.OPUseBagItemRes data = new LJDtPlayerMe.OPUseBagItemRes();
                data.Res = this;

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));
            }

            return;
        }
        #endregion

    }
}
