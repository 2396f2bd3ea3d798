/*
 * Holds the shop UI state in a singleton that is rebuilt when disposed: the item picked for
 * purchase, whether the shop panel is open, the shop type last requested, and a refresh timestamp
 * for each shop type. GoToShop records the requested type first, then runs the open check that
 * belongs to that type. It then either opens a dedicated panel (expedition, resource war) or hides
 * the main UI, shows the shared shop panel and stamps the refresh time. The shop logic class reads
 * CurShopType when its close button is pressed and calls OnShopPanelOpen/OnShopPanelClose on panel
 * events, so ShopPanelIsOpen follows the panel.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 商店数据类
    /// </summary>
    public class LJUIDataShop : LJUIData
    {
        //点击已经购买的信息
        //=================================
        public string Buyitemname;
        //购买Id
        public int  BuyShopItemId;
        
        public int BuyShopItemIndex;
        /// <summary>
        /// 总袋道具数量
        /// </summary>
        public int BuyShopItemCount;
        /// <summary>
        /// 购买的类型
        /// </summary>
        public int BuyShopItemCostType;
        /// <summary>
        /// 这个是花费
        /// </summary>
        public int BuyShopItemCostValue;
        /// <summary>
        /// 购买的折扣
        /// </summary>
        public float BuyShopItemDiscount;
        /// <summary>
        /// 购买的Vip等级
        /// </summary>
        public int BuyShopItemVipBuyLevel;
        /// <summary>
        /// 商店是否打开
        /// </summary>
       public bool  ShopPanelIsOpen;
       /// <summary>
       /// 是否是联盟商店
       /// </summary>
       public bool AllianceShop;
       //购买保底
       //=================================
       /// <summary>
       /// 联盟商店的保底
       /// </summary>
       public int keepAllianceCount ;

        // ---------------------------------------------
        private static LJUIDataShop handler = null;
        /// <summary>
        /// Returns the shared instance. If none exists, or the held one reports IsDispose, it
        /// creates a new one, so callers after disposal get default field values rather than the
        /// disposed object.
        /// </summary>
        public static LJUIDataShop Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                    handler = null;
                if (handler == null)
                    handler = new LJUIDataShop();
                return handler;
            }
        }

        /// <summary>
        /// 当前的商店的类型
        /// </summary>
        public LJShopType CurShopType { get; private set; }
        //各个商店上次的刷新时间
        //=================================
        Dictionary<LJShopType, DateTime> RefreshShopTime = new Dictionary<LJShopType,DateTime>();
        /// <summary>
        /// Returns true only when more than half an hour of server time has passed since the time
        /// recorded for this shop type. This method never overwrites an entry once it is added. For
        /// example, recorded at 10:00: a call at 10:20 gives 0.33 hours and returns false, a call
        /// at 10:40 gives 0.67 and returns true, and so does every later call.
        /// </summary>
        public bool CheckRefreshShopTime(LJShopType shopType)
        {
           
            // On the first call for a type, the current server time is recorded and false is
            // returned, so a shop is never reported due on its first visit.
            if (!RefreshShopTime.ContainsKey(shopType))
            {
                RefreshShopTime.Add(shopType, LJTime.ServerTime);
                return false;
            }
            return (LJTime.ServerTime - RefreshShopTime[shopType]).TotalHours > 0.5;
        }
        /// <summary>
        /// 跳转到商城
        /// </summary>
        public void GoToMall()
        {
            // Opens the mall panel only when the ShopSpecial open check passes; otherwise the call
            // does nothing.
            if (LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.ShopSpecial))
            {

                Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMall);
            
            }
        }
        /// <summary>
        /// 跳转到商店
        /// </summary>
        /// <param name="shopType"></param>
        public bool GoToShop(LJShopType shopType)
        {
            // Set before any check, so CurShopType holds the requested type even when this method
            // returns false. The shop logic reads it on close to decide which panel to reopen.
            CurShopType = shopType;
            // Each branch returns false if its own open check fails. Expedition and resource-war
            // shops show their own panels and return at once. The other types fall through to the
            // shared panel below, and both the match and sublime shops use the Arena check. A type
            // with no branch skips every check.
            if (shopType == LJShopType.ShopGoods )
            {
                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.Shop))
                {
                    return false;
                }
            }
            else if (shopType == LJShopType.ShopExpedition)
            {
                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.BurnExpedition))
                {
                    return false;
                }
                Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdExpeditionShop);
                return true;
            }
            else if (shopType == LJShopType.ShopMatch)
            {
                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.Arena))
                {
                    return false;
                }
            
            }
            else if (shopType == LJShopType.ShopMaze)
            {
                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.CharLabyrinth))
                {
                    return false;
                }
            }
            else if (shopType == LJShopType.ShopSublime)
            {
                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.Arena))
                {
                    return false;
                }
               
            }
            else if (shopType == LJShopType.ShopAlliance)
            {

                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.Alliance))
                {
                 
                    return false;
                }
              
            }
            else if (shopType == LJShopType.ShopResource)
            {
                if (!LJHelperCheckOpen.Instance.CheckIsOpen(Cymevel.MercenarySoldier2.Protocols.LJFunTypeEnum.ResourceWar))
                {
                    return false;
                }
                Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIResourceWarShop);
                return true;
            }
            // Shared path: hides the main UI, shows the generic shop panel, then records the
            // first-visit refresh time for this type. The bool returned by the check is not used
            // here.
            Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMain, false);
            Utils.LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIShop);
            Instance.CheckRefreshShopTime(shopType);
            return true;
        }
        
        /// <summary>
        /// 商店界面显示时调用
        /// </summary>
        public void OnShopPanelOpen()
        {
            // Called by the shop logic on PanelShow and PanelSwitchTop.
            ShopPanelIsOpen = true;
        }
        /// <summary>
        /// 商店界面隐藏时调用
        /// </summary>
        public void OnShopPanelClose()
        {
            // Called by the shop logic on PanelHide.
            ShopPanelIsOpen = false;            
        }
    }
}
