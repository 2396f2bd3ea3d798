/*
 * Accepts the exclusive use-stamina-item reply under its protocol code but sends nothing on to the
 * data layer.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveUseStaminaItemResult : LJExclusiveUseStaminaItemResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveUseStaminaItemResultCmd; }
        }
        public void ProcessMessage() 
        {
            // Returns at once, so no data module gets a message when this reply arrives.
            return;
        }
        #endregion

    }
}
