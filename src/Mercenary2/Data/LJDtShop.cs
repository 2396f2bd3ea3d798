/*
 * Declares the client-side shop model and the request and response parameter types for its two
 * flows. One flow covers the per-type shop stores: query their stock, or buy an item by index. The
 * other covers the mall: query its goods, or buy by goods id. LJDtShop only holds state; the
 * LJPDtShop subclass routes each parameter type to a handler that either sends the network request
 * or writes the response into these objects. The stores and the mall are created once and updated
 * in place, so references taken from the getters stay valid across refreshes.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;




namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One mall entry built from a mall-info response. AlreadyBuyNum holds the server's count as
    /// is, and the mall update code treats -1 specially.
    /// </summary>
    public class LJMallItem
    {
        public int GoodsId;
        public int AlreadyBuyNum;
        public LJShopSpecialInfo shopSpecialInfo;
    }

    public class LJMall
    {
        public List<LJMallItem> Goods = new List<LJMallItem>();
        /// <summary>
        /// Purchase counts keyed by goods id. These survive mall refreshes and are increased by buy
        /// results, while Goods is rebuilt on each refresh.
        /// </summary>
        public Dictionary<int, int> BoxItemNums = new Dictionary<int, int>();
    }

    public class LJDtShop : LJData
    {
        #region Data Query Params and Operation Params

        // Query
        public class QPShopStore : LJDtQueryParam
        {
            public LJShopType ShopType;
            /// <summary>
            /// True when the player asked for a refresh; copied into the request's Refresh flag.
            /// </summary>
            public bool IsPlayerRefreshShopStore;
        }

        // QueryRes
        public class OPShopStoreRes : LJDtOperationParam
        {
            public LJNetResShopStore Res;
        }

        // Change
        public class OPShopBuy : LJDtOperationParam
        {
            public LJShopType ShopType;
            /// <summary>
            /// Matched against each item's Index field, not against the key the item is stored
            /// under.
            /// </summary>
            public int ShopItemIndex;
            public int BuyNum;
        }

        // ChangeRes
        public class OPShopBuyRes : LJDtOperationParam
        {
            public LJShopType ShopType;
            public int ShopItemIndex;
            /// <summary>
            /// New count, written onto the matching item's Num when the result arrives.
            /// </summary>
            public int CurNum;
        }


        // Query
        public class QPMallInfo : LJDtQueryParam
        {
        }
        // QueryRes
        public class OPMallInfoRes : LJDtOperationParam
        {
            public LJNetResMallInfo Res;
        }

        // Change
        public class OPMallBuy : LJDtOperationParam
        {
            public int GoodsId;
            public int BuyTimes;
        }

        // ChangeRes
        public class OPMallBuyRes : LJDtOperationParam
        {
            public LJNetResMallBuy Res;
        }



        #endregion

        #region Data

        /// <summary>
        /// One instance per shop type. The fields are readonly, so a refresh refills each store
        /// rather than replacing it.
        /// </summary>
        private readonly LJShopStore _generalShopStore = new LJShopStore();
        private readonly LJShopStore _expeditionShopStore = new LJShopStore();
        private readonly LJShopStore _matchShopStore = new LJShopStore();
        private readonly LJShopStore _mazeShopStore = new LJShopStore();
        private readonly LJShopStore _peakShopStore = new LJShopStore();
        private readonly LJShopStore _allianceShopStore = new LJShopStore();
        private readonly LJShopStore _resourceFightShopStore = new LJShopStore();
        private readonly LJMall _mall = new LJMall();

        public LJShopStore GeneralShopStore
        {
            get { return _generalShopStore; }
        }

        public LJShopStore ExpeditionShopStore
        {
            get { return _expeditionShopStore; }
        }

        public LJShopStore MatchShopStore
        {
            get { return _matchShopStore; }
        }

        public LJShopStore MazeShopStore
        {
            get { return _mazeShopStore; }
        }

        public LJShopStore PeakShopStore
        {
            get { return _peakShopStore; }
        }

        public LJShopStore AllianceShopStore
        {
            get { return _allianceShopStore; }
        }

        public LJShopStore ResourceFightShopStore
        {
            get { return _resourceFightShopStore; }
        }

        public LJMall Mall
        {
            get { return _mall; }
        }

        #endregion
    }
}
