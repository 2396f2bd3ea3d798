namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table of LJDtVipPayTab rows.
    /// </summary>
    public abstract class LJDtVipPayCfg : LJDtTabCfg<LJDtVipPayTab>
    {
        /// <summary>
        /// Sent by the recharge manager once the store is ready, with the store's products. The
        /// table keeps no part for it, so it changes nothing.
        /// </summary>
        public class OPUnibillOK : LJDtOperationParam
        {
            public PurchasableItem[] title { get; set; }
        }

        protected LJDtVipPayCfg()
        {
        }
    }
}
