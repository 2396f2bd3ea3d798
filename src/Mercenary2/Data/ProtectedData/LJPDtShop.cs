/*
 * Implements the shop data on top of LJDtShop by routing each parameter type to one of two parts:
 * PartShop for the per-type shop stores and PartMall for the mall. Queries and changes become
 * network requests sent through the manager given to SetNetManager, so that call must come before
 * any query or change. Responses come back as result parameters; the parts write them into the
 * stores or the mall, then report through OnSetQueryResult or OnSetChangeResult. The public
 * interface methods only forward to the base class implementations.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtShop : LJDtShop, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Maps each query, response, change and change-result type to the part that handles it; a
        /// type not listed here has no entry in parts.
        /// </summary>
        public LJPDtShop()
        {
            var partShop = new PartShop(this);
            parts[typeof(QPShopStore)] = partShop;
            parts[typeof(OPShopStoreRes)] = partShop;
            parts[typeof(OPShopBuy)] = partShop;
            parts[typeof(OPShopBuyRes)] = partShop;
            var partMall = new PartMall(this);
            parts[typeof(QPMallInfo)] = partMall;
            parts[typeof(OPMallInfoRes)] = partMall;
            parts[typeof(OPMallBuy)] = partMall;
            parts[typeof(OPMallBuyRes)] = partMall;
        }
        #region LJPDtNet

        /// <summary>
        /// Must run before any query or change, since every part sends its requests through this
        /// manager.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        #endregion

        #region LJIProtectedData

        /// <summary>
        /// This and the other interface members forward unchanged to the base class's list-based
        /// implementations.
        /// </summary>
        public void Query(System.Collections.Generic.List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(System.Collections.Generic.List<LJDtOperationParam> operationParams)
        {
            SetQueryResultImp(operationParams);
        }

        public void Change(System.Collections.Generic.List<LJDtOperationParam> operationParams)
        {
            ChangeImp(operationParams);
        }

        public void SetChangeResult(System.Collections.Generic.List<LJDtOperationParam> operationParams)
        {
            SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            DelChangeHandlerImp(handler);
        }

        #endregion

        protected class PartShop : Part
        {
            public PartShop(LJData data)
                : base(data)
            {
            }

            /// <summary>
            /// Builds a shop-store request from the query, casting the client shop type to the
            /// protocol enum; other param types are ignored.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                if (param is QPShopStore)
                {
                    var qpShopStore = param as QPShopStore;
                    var req = new LJNetReqShopStore
                    {
                        ShopType = (LJShopTypeEnum) qpShopStore.ShopType,
                        Refresh = qpShopStore.IsPlayerRefreshShopStore,
                    };
                    var netLJData = ((LJPDtShop) data);
                    netLJData.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// Copies the scalar refresh and price fields into the store named in the response,
            /// then rebuilds each network item as an LJShopItem. If the shop type maps to no store,
            /// the data is dropped, but OnSetQueryResult is still called.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                if (param is OPShopStoreRes)
                {
                    var opShopStoreRes = param as OPShopStoreRes;
                    var shopInfo = opShopStoreRes.Res.ShopInfo;
                    var shopStore = GetShopStore((LJShopType) shopInfo.ShopType);

                    if (shopStore != null)
                    {
                        // Cleared before refilling, since the items below are added to the
                        // existing Items collection.
                        shopStore.Clear();
                        shopStore.NextRefreshTime = shopInfo.NextRefreshTime;
                        shopStore.NextResetTime = shopInfo.NextResetTime;
                        shopStore.RefreshTimes = shopInfo.RefreshTimes;
                        shopStore.MoneyType = shopInfo.MoneyType;
                        shopStore.RefreshPrice = shopInfo.RefreshPrice;
                        shopStore.NewRefreshPrice = shopInfo.NewRefreshPrice;
                        foreach (var pair in shopInfo.Items)
                        {
                            // The network key is converted with Convert.ToInt32 and used as the
                            // store key. The item's own Index is kept separately, and buy results
                            // match on that Index.
                            var shopItemOnNetworkKey = System.Convert.ToInt32(pair.Key);
                            var shopItem = new LJShopItem
                            {
                                Index = pair.Value.Index,
                                GoodsId = pair.Value.GoodsId,
                                Num = pair.Value.Num,
                                Rebate = pair.Value.Rebate,
                                GoodsInfo = pair.Value.GoodsInfo,
                                MoneyType = pair.Value.MoneyType,
                                Money = pair.Value.Money,
                                ItemName = pair.Value.ItemName,
                                ItemIconId = pair.Value.ItemIconId,
                                ItemQuality = pair.Value.ItemQuality,
                                ItemType = pair.Value.ItemType,
                                VipBuyLevel = pair.Value.VipBuyLevel
                            };
                            shopStore.Items.Add(shopItemOnNetworkKey, shopItem);
                        }
                    }

                    OnSetQueryResult();
                }
            }

            /// <summary>
            /// Builds a buy request for one store item from its index and count; the result arrives
            /// later through SetChangeResultImp.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                if (param is OPShopBuy)
                {
                    var opShopBuy = param as OPShopBuy;
                    var req = new LJNetReqShopBuy
                    {
                        ShopType = (LJShopTypeEnum) opShopBuy.ShopType,
                        Index = opShopBuy.ShopItemIndex,
                        Num = opShopBuy.BuyNum,
                    };
                    var netLJData = ((LJPDtShop) data);
                    netLJData.netMgr.SendRequest(req);
                };
            }

            /// <summary>
            /// Finds the first item in the store whose Index equals ShopItemIndex and sets its Num
            /// to CurNum. The result parameter is passed to change listeners even when no store or
            /// item matched. Any other param type gives OnSetChangeResult an empty list.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                var dps = new List<LJDtOperationParam>();

                if (param is OPShopBuyRes)
                {
                    var opShopBuyRes = param as OPShopBuyRes;
                    var shopStore = GetShopStore(opShopBuyRes.ShopType);
                    if (shopStore != null)
                    {
                        foreach (var pair in shopStore.Items)
                        {
                            if (opShopBuyRes.ShopItemIndex == pair.Value.Index)
                            {
                                pair.Value.Num = opShopBuyRes.CurNum;
                                break;
                            }
                        }
                    }

                    dps.Add(param);
                }

                OnSetChangeResult(dps);
            }

            /// <summary>
            /// Maps a client shop type to its store: ShopSublime is served by PeakShopStore and
            /// ShopResource by ResourceFightShopStore. Any other type returns null, which both
            /// callers check.
            /// </summary>
            private LJShopStore GetShopStore(LJShopType shopType)
            {
                var dt = (LJPDtShop) data;
                LJShopStore shopStore = null;
                if (shopType == LJShopType.ShopGoods)
                {
                    shopStore = dt.GeneralShopStore;
                }
                else if (shopType == LJShopType.ShopExpedition)
                {
                    shopStore = dt.ExpeditionShopStore;
                }
                else if (shopType == LJShopType.ShopMatch)
                {
                    shopStore = dt.MatchShopStore;
                }
                else if (shopType == LJShopType.ShopMaze)
                {
                    shopStore = dt.MazeShopStore;
                }
                else if (shopType == LJShopType.ShopSublime)
                {
                    shopStore = dt.PeakShopStore;
                }
                else if (shopType == LJShopType.ShopAlliance)
                {
                    shopStore = dt.AllianceShopStore;
                }
                else if (shopType == LJShopType.ShopResource)
                {
                    shopStore = dt.ResourceFightShopStore;
                }
                if (shopStore == null)
                {
                }
                return shopStore;
            }
        }

        #region Mall

        /// <summary>
        /// Handles the mall: an info request with no arguments, a buy request by goods id and
        /// count, and the results of both.
        /// </summary>
        protected class PartMall : Part
        {
            public PartMall(LJData data)
                : base(data)
            {
            }

            /// <summary>
            /// Only QPMallInfo sends a request; other params do nothing.
            /// </summary>
            protected override void QueryImp(LJDtQueryParam param)
            {
                var dtMall = (LJPDtShop) data;
                if (param is QPMallInfo)
                {
                    var req = new LJNetReqMallInfo();
                    dtMall.netMgr.SendRequest(req);
                    return;
                }
            }

            /// <summary>
            /// Rebuilds Goods from the response and records purchase counts in BoxItemNums.
            /// BoxItemNums is never cleared here, so counts from earlier responses persist unless
            /// overwritten. Shown items go into Goods, and their count is recorded unless it is -1.
            /// Hidden items stay out of Goods, and their count is always recorded, -1 included.
            /// Example: a shown item with AlreadyNum -1 appears in Goods with no BoxItemNums entry,
            /// while a hidden one is stored as -1. Null Items leaves Goods empty, and
            /// OnSetQueryResult runs either way.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var dtMall = (LJPDtShop) data;
                if (param is OPMallInfoRes)
                {
                    var mallInfoRes = param as OPMallInfoRes;
                    dtMall.Mall.Goods.Clear();
                    if (mallInfoRes.Res.Items != null)
                    {
                        foreach (var pair in mallInfoRes.Res.Items)
                        {
                            var item = new LJMallItem();
                            item.GoodsId = System.Convert.ToInt32(pair.Key);
                            item.AlreadyBuyNum = pair.Value.AlreadyNum;
                            item.shopSpecialInfo = pair.Value;
                            if (pair.Value.IsShow)
                            {
                                if (item.AlreadyBuyNum != -1)
                                {
                                    dtMall.Mall.BoxItemNums[item.GoodsId] = item.AlreadyBuyNum;
                                }
                                dtMall.Mall.Goods.Add(item);
                            }
                            else
                            {
                                dtMall.Mall.BoxItemNums[item.GoodsId] = item.AlreadyBuyNum;
                            }
                        }
                    }
                    OnSetQueryResult();
                }
            }

            /// <summary>
            /// Sends the buy request, with BuyTimes as the request's Num.
            /// </summary>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                if (param is OPMallBuy)
                {
                    var opBuy = param as OPMallBuy;
                    var req = new LJNetReqMallBuy
                    {
                        GoodsId = opBuy.GoodsId,
                        Num = opBuy.BuyTimes,
                    };
                    var netLJData = ((LJPDtShop) data);
                    netLJData.netMgr.SendRequest(req);
                }
            }

            /// <summary>
            /// Adds the bought count to the goods id's entry in BoxItemNums unless BuyNums is -1;
            /// for example, a stored 2 and BuyNums 3 give 5. The += needs the key to exist already,
            /// normally from an earlier mall-info result, or the indexer throws
            /// KeyNotFoundException. The result is forwarded to change listeners either way.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                var dtMall = (LJPDtShop) data;
                var dps = new List<LJDtOperationParam>();
                if (param is OPMallBuyRes)
                {
                    var res = param as OPMallBuyRes;
                    if (res.Res.BuyNums != -1)
                    {
                        dtMall.Mall.BoxItemNums[res.Res.GoodId] += res.Res.BuyNums;
                    }
                    dps.Add(param);
                }
                OnSetChangeResult(dps);
            }
        }

        #endregion
    }
}
