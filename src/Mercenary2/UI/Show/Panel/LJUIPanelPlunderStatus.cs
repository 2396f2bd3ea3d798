/*
 * Shows the player's resource-point status: the number of held points, the count of the
 * ResSneakItemId item, the resource coin, and up to eight slot buttons for owned points with
 * countdowns and markers. IntialValues binds widgets, subscribes to resource-fight and shop
 * changes, and fires four queries. OnDataQuery caches each result and calls FillData once player,
 * resource-fight, special-shop config and shop data are all present. CheckResource refills the
 * slots, called both from FillData and on each OnUpdate while the slot area is active. Clicking a
 * slot stores its page and id in LJUIDataResourceFight and opens or refreshes the plunder main
 * view.
 */
using UnityEngine;
using Cymevel.Mercenary2.Data;
using System;
using Cymevel.Mercenary2.Message;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Logic;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPlunderStatus : LJUIPanel
    {
        /// <summary>
        /// Cached query results; together with _shopSpecialCfg and _shop, all four must be non-null
        /// before FillData runs.
        /// </summary>
        LJDtPlayerMe _playerMe = null;
        LJDtResourceFight _resourceFight = null;

        /// <summary>
        /// Widget bundle for one slot; FillData stores the point id as text in the button's
        /// userData, which OnResourceBtnClick parses back into a number.
        /// </summary>
        public class ResourceOreInfo
        {
            public LJUIButton btnResource = null;
            public LJUILabel labelResourceContent = null;
            public LJUIImage imgResourceOre = null;
            public LJUIImage imgResourceShield = null;
            public LJUIImage imgResourceRedPoint = null;

            public ResourceOreInfo()
            {
            }

            public void FillData(int resourceId, string content,int OreId,bool showShield, bool showPoint)
            {
				btnResource.userData = resourceId.ToString();
				labelResourceContent.SetText(content, 0);
				imgResourceOre.SetIcon(OreId);
				imgResourceShield.Visible = showShield;
                imgResourceRedPoint.Visible = showPoint;
            }

            /// <summary>
            /// Only the three images are destroyed; the button and label references are just
            /// cleared.
            /// </summary>
            public void Destroy()
            {
                btnResource = null;
                labelResourceContent = null;

                if (imgResourceOre != null)
                {
                    imgResourceOre.Destroy();
                }
                imgResourceOre = null;

                if (imgResourceShield != null)
                {
                    imgResourceShield.Destroy();
                }
                imgResourceShield = null;

                if (imgResourceRedPoint != null)
                {
                    imgResourceRedPoint.Destroy();
                }
                imgResourceRedPoint = null;
            }
        }

        ResourceOreInfo[] resourceOreInfo = null;
        /// <summary>
        /// Countdown shared by all points in CheckResource and kept between calls. It is reassigned
        /// only when a point's defend or explore end is not yet past. When neither is ahead, that
        /// point shows its resource count instead, so the kept value is not displayed for it.
        /// </summary>
        TimeSpan Span = TimeSpan.Zero;

        GameObject ResourceObj = null;
        GameObject TipsObj = null;
        LJUIImage imgRedPoint;

        LJUIButton btnResource;
        LJUIButton btnCloseInfo;
        LJUIButton btnBuy;
        LJUIButton btnShowTips;

        LJUILabel labelResourceNum;
        LJUILabel labelPlunderNum;
        LJUILabel labelResourceCoin;

        LJDtShopSpecialCfg _shopSpecialCfg = null;
        LJDtShop _shop = null;
        private ShopDiscount shopDiscount = new ShopDiscount();

        /// <summary>
        /// Slot count; IntialValues builds widget names numbered 1 to 8 from it.
        /// </summary>
        private int ResourceNum = 8;

        public LJUIPanelPlunderStatus(int id)
            : base(id)
		{

        }

        public override void IntialValues()
        {
            // Container of the slot buttons; its active state decides whether OnUpdate refreshes
            // the slots.
            ResourceObj = FindChild("LJUIActivitySum", cachedTransform).gameObject;

            labelPlunderNum = FindWidget<LJUILabel>("LJUILabelMine");
            labelResourceNum = FindWidget<LJUILabel>("LJUILabelPlunder");
            labelResourceCoin = FindWidget<LJUILabel>("LJUILabelPower");

            imgRedPoint = FindWidget<LJUIImage>("LJUIImagePlunder3");
            imgRedPoint.Visible = false;

            btnBuy = FindWidget<LJUIButton>("LJUIButtonMine1");
            btnBuy.AddMsgHandler(OnClickBuyEvent);

            btnShowTips = FindWidget<LJUIButton>("LJUIButtonMine");
            btnShowTips.AddMsgHandler(OnClickShowTipsEvent);

            btnResource = FindWidget<LJUIButton>("LJUIButtonPlunder2");
            btnResource.AddMsgHandler(OnOpenResourceInfoClick);

            btnCloseInfo = FindWidget<LJUIButton>("LJUIButtonCover");
            btnCloseInfo.AddMsgHandler(OnCloseResourceInfoClick);

			TipsObj = FindChild("LJUITips", cachedTransform).gameObject;
            TipsObj.SetActive(false);
            

            // Slot i uses widgets numbered i+1, as a prefix for the button and a suffix for the
            // rest. For example, slot 0 uses 1LJUIButtonTask and LJUIImageResource1.
            resourceOreInfo = new ResourceOreInfo[ResourceNum];

            for (int i = 0; i < ResourceNum; ++i)
            {
                resourceOreInfo[i] = new ResourceOreInfo();
                resourceOreInfo[i].btnResource = FindWidget<LJUIButton>((i + 1) + "LJUIButtonTask");
                resourceOreInfo[i].btnResource.AddMsgHandler(OnResourceBtnClick);
                resourceOreInfo[i].imgResourceOre = FindWidget<LJUIImage>("LJUIImageResource" + (i + 1));
                resourceOreInfo[i].imgResourceShield = FindWidget<LJUIImage>("LJUIImageMoneyBg" + (i + 1));
                resourceOreInfo[i].imgResourceRedPoint = FindWidget<LJUIImage>("LJUIImageTopListBg" + (i + 1));
                resourceOreInfo[i].labelResourceContent = FindWidget<LJUILabel>("LJUILabelResourceNum" + (i + 1));

                // Slots start hidden; CheckResource shows one per owned point.
                resourceOreInfo[i].btnResource.Visible = false;
            }

            //侦听数据变化
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));
            // Destroy removes this same pair of change handlers.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtShop, OnDataChange));
            //加载需要的数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, this.OnDataQuery, new LJDtShop.QPMallInfo()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, this.OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgShopSpecial, this.OnDataQuery, new LJData.QPAll()));
            // Results arrive through OnDataQuery in any order. The resource-fight query is sent by
            // QPCharResourceInfo for the stored current page.
            QPCharResourceInfo();
        }

        /// <summary>
        /// 购买道具
        /// </summary>
        /// <param name="obj"></param>
        void OnClickBuyEvent(System.Object obj)
        {
            // The goods id is fixed; BuyItem does nothing if the special-shop config has no tab
            // for it.
            BuyItem(15);
        }

        /// <summary>
        /// 提示
        /// </summary>
        /// <param name="obj"></param>
        void OnClickShowTipsEvent(System.Object obj)
        {
            // Flips the shared TipShow flag and sets the tips object to match the new value.
            if (LJUIDataResourceFight.Instance.TipShow)
            {
                LJUIDataResourceFight.Instance.TipShow = false;
                TipsObj.SetActive(false);
            }
            else
            {
                LJUIDataResourceFight.Instance.TipShow = true;
                TipsObj.SetActive(true);
            }

        }

        /// <summary>
        /// 打开资源点截面
        /// </summary>
        /// <param name="obj"></param>
        void OnOpenResourceInfoClick(System.Object obj)
        {
            // The slot area opens only when at least one point is owned; a null or empty list
            // shows the no-resource-point error instead.
            if (_resourceFight.ResourceInfos!=null&&_resourceFight.ResourceInfos.Count!=0)
            {
                ResourceObj.SetActive(true);
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo((int)EuDefine.ReturnCode.result_no_resource_point, string.Empty);
            }
        }

        /// <summary>
        /// 关闭资源截面
        /// </summary>
        /// <param name="obj"></param>
        void OnCloseResourceInfoClick(System.Object obj)
        {
            ResourceObj.SetActive(false);
        }

        /// <summary>
        /// 购买道具
        /// </summary>
        /// <param name="goodsId"></param>
        private void BuyItem(int goodsId)
        {
            // Returns early when the goods id has no special-shop tab, so no buy UI is shown.
            LJDtShopSpecialTab tab = _shopSpecialCfg.GetTab(goodsId) as LJDtShopSpecialTab;
            if (tab == null)
            {
                return;
            }

            // -1 marks goods absent from the mall's bought-count map, which is distinct from a
            // stored count of 0.
            int alreadyBuyNum = 0;
            if (!_shop.Mall.BoxItemNums.TryGetValue(goodsId, out alreadyBuyNum))
            {
                alreadyBuyNum = -1;
            }
            // BuyMoney is split on '|' into cost type, then cost value. For example, "2|100" gives
            // type 2 and value 100. A string without '|', or with non-numeric parts, throws in the
            // conversions.
            string[] strArray = tab.BuyMoney.Split('|');
            int buyCostType = Convert.ToInt32(strArray[0]);
            int buyCostValue = Convert.ToInt32(strArray[1]);
            LJOperate op = _playerMe.GetOnlineOperate(LJOptTypeEnum.ShopSpecial);
            float discount = shopDiscount.GetDiscount(op, goodsId, tab.ItemId, (LJItemTypeEnum)tab.ItemType);

            //设置显示数据
            LJUIDataMall.Instance.ItemId = tab.ItemId;
            // All purchase details go into the shared LJUIDataMall singleton before the buy UI is
            // shown, so they are in place when it opens.
            LJUIDataMall.Instance.ItemType = tab.ItemType;
            LJUIDataMall.Instance.BuyGoodsId = goodsId;
            LJUIDataMall.Instance.AlreadyBuyNum = alreadyBuyNum;
            LJUIDataMall.Instance.BuyCostType = buyCostType;
            LJUIDataMall.Instance.BuyCostValue = buyCostValue;
            LJUIDataMall.Instance.BuyIconId = tab.IconId;
            LJUIDataMall.Instance.BuyQuality = tab.Quality;
            LJUIDataMall.Instance.BuyName = tab.Name;
            LJUIDataMall.Instance.BuyDesc = tab.Desc;
            LJUIDataMall.Instance.ShopTab = tab;

            LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            msgArg.IsModel = true;
            msgArg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMallBuy, msgArg));
        }

        private void QPCharResourceInfo()
        {
            // Requests the points for the stored current page with Refresh set. The answer returns
            // via OnDataQuery, which also copies the list into LJUIDataResourceFight.
            var param = new LJDtResourceFight.QPCharResourceInfo();
            param.Page = LJUIDataResourceFight.Instance.CurrentPage;
            param.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight, this.OnDataQuery, param));
        }

        void OnResourceBtnClick(System.Object obj)
        {
            // userData holds the point id written by ResourceOreInfo.FillData.
            LJUIButton btn = obj as LJUIButton;
            int index = Convert.ToInt32(btn.userData);
            // Pages are 1-based. With ResPointNum 10, id 20 gives remainder 0 and page 2, while id
            // 21 gives remainder 1 and page 2+1=3. This local ResourceNum hides the slot-count
            // field, and a ResPointNum of 0 throws DivideByZeroException.
            int ResourceNum = index % LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
            int currentPage = index / LJUIUtils.Instance.GetGameMasterTab().ResPointNum;

            if (ResourceNum!=0)
            {
                currentPage += 1;
            }

            LJUIDataResourceFight.Instance.CurrentPage = currentPage;
            LJUIDataResourceFight.Instance.resourceIndex = index.ToString();
            ResourceObj.SetActive(false);

            // A registered plunder main view is refreshed in place. Otherwise the current camera
            // is disabled and the plunder main panel is opened.
            if(LJUIDataResourceFight.Instance.CurrentMainUI!=null)
            {
                LJUIDataResourceFight.Instance.CurrentMainUI.Refresh();
            }
            else
            {
                //进入资源点界面后关闭摄像机
                UICamera.currentCamera.enabled = false;
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderMain, true, false, true);
            }

            // The IdUIPlunderStatus panel is hidden afterward in both cases.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderStatus, false);
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }

            if(data is LJDtResourceFight)
            {
                _resourceFight = data as LJDtResourceFight;
				LJUIDataResourceFight.Instance.ResourceInfos = _resourceFight.ResourceInfos;
            }

            if (data is LJDtShopSpecialCfg)
            {
                _shopSpecialCfg = data as LJDtShopSpecialCfg;
            }

            if (data is LJDtShop)
            {
                _shop = data as LJDtShop;
            }

            // Once all four are cached, every later result reruns FillData. For example, each
            // player re-query after a money change, or each resource refresh, repaints the panel.
            if (_playerMe != null && _resourceFight != null && _shopSpecialCfg != null && _shop != null)
            {
                FillData();
            }
        }

        public override void Destroy()
        {
            // While isScaleDone is false, only delayDestroy is set, and the method returns without
            // releasing anything or removing handlers.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            //取消侦听数据变化
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtShop, OnDataChange));
            // Removes the same handler pair that IntialValues added.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtResourceFight, OnDataChange));

            _playerMe = null;
            _resourceFight = null;
            TipsObj = null;
            btnBuy = null;
            btnShowTips = null;
            ResourceObj = null;
            // Images are destroyed; buttons and labels are only dereferenced.
            if (imgRedPoint != null)
            {
                imgRedPoint.Destroy();
            }
            imgRedPoint = null;
            btnResource = null;
            btnCloseInfo = null;
            labelResourceNum = null;
            labelPlunderNum = null;
            labelResourceCoin = null;
            _shopSpecialCfg = null;
            _shop = null;

            if (resourceOreInfo != null)
            {
                foreach (ResourceOreInfo lst in resourceOreInfo)
                {
                    if (lst != null)
                    {
                        lst.Destroy();
                    }
                }
            }

            resourceOreInfo = null;

            base.Destroy();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Slots are recomputed on each update only while the slot area is active in the
            // hierarchy, so countdown text keeps changing.
            if (ResourceObj != null && ResourceObj.activeInHierarchy)
            {
                CheckResource();
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Changes that arrive after the panel's transform is gone are ignored.
            if (cachedTransform == null)
                return;

            if (data is LJDtResourceFight)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];    //变化的参数
                    // Any of these notices triggers a fresh query of the current page; several in
                    // one batch send several queries.
                    if (param is LJDtResourceFight.OPCharResourceHarvestNotice ||
                        param is LJDtResourceFight.OPCharResourceIncreaseOutPutNotice ||
                        param is LJDtResourceFight.OPCharResourceDelayExploreNotice ||
                        param is LJDtResourceFight.OPCharResourceOpenDefendNotice ||
                        param is LJDtResourceFight.OPCharResourceAbandonNotice ||
                        param is LJDtResourceFight.OPCharResourceGrabNotice)
                    {
                        QPCharResourceInfo();
                    }
                }
            }

            if (data is LJDtPlayerMe)
            {
                LJDtPlayerMe _PlayerMe = data as LJDtPlayerMe;
                if (_PlayerMe != null)
                {
                    foreach (LJDtOperationParam param in changeParams)
                    {
                        // A money change re-queries base player data, so the coin label is
                        // refreshed through OnDataQuery and FillData.
                        if (param is LJDtPlayer.OpMoney)
                        {
                            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, this.OnDataQuery, new LJDtPlayer.QPBase()));
                        }
                    }
                }
            }

            if (data is LJDtShop)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    // A completed mall purchase refetches the points. That reruns FillData, which
                    // also rereads the bag item count.
                    if (param is LJDtShop.OPMallBuyRes)
                    {
                        QPCharResourceInfo();
                    }
                }
            }
        }

        private void FillData()
        {
            // Discounts are re-initialised from the current ShopSpecial operation on each fill,
            // before BuyItem may use them.
            shopDiscount.InitDiscount(_playerMe.GetOnlineOperate(LJOptTypeEnum.ShopSpecial));

            // All slots are hidden first so slots for points no longer owned disappear;
            // CheckResource then shows the current ones.
            for (int i = 0; i < ResourceNum; ++i)
            {
                resourceOreInfo[i].btnResource.Visible = false;
            }

            if (_resourceFight.ResourceInfos != null)
            {
                labelResourceNum.SetText(_resourceFight.ResourceInfos.Count.ToString(), 0);
            }
            else
            {
                labelResourceNum.SetText("0", 0);
            }

            int plunderNum = 0;
            // Count of the ResSneakItemId item in the bag, or 0 when the bag has none.
            LJDtBagItem bagItem = _playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().ResSneakItemId);
            if (bagItem != null)
            {
                plunderNum = bagItem.Number;
            }

            labelPlunderNum.SetText(plunderNum.ToString(), 0);
            labelResourceCoin.SetText(_playerMe.ResourceCoin.ToString(), 0);

            CheckResource();

            // The slot area ends closed after every fill, even if it was open before.
            ResourceObj.SetActive(false);
        }

        /// <summary>
        /// Walks the owned points in list order, filling slot 0, 1 and so on. It turns on the panel
        /// red point when any point has neither an active defence nor an active exploration.
        /// </summary>
        private void CheckResource()
        {
            bool showPoint = false;
            // Reset first so the marker shows only when a current point qualifies.
            imgRedPoint.Visible = false;

            if (_resourceFight != null && _resourceFight.ResourceInfos != null)
            {
                int index = 0;
                foreach (LJResourceInfo res in _resourceFight.ResourceInfos)
                {
                    int resourceId = res.PointId;
                    int oresId = 0;
					// The ore icon id is the third entry of the type's classification list; a
					// missing type or a shorter list leaves 0.
					if(LJUIUtils.Instance.GetGameMasterTab().ResPointClassification.ContainsKey(res.ResourceType))
					{
						List<int> tabLst = LJUIUtils.Instance.GetGameMasterTab().ResPointClassification[res.ResourceType];
						if(tabLst.Count>2)
						{
							oresId = tabLst[2];
						}
					}

                    // Shield shows while defence is ongoing; Explor is true while exploration is
                    // ongoing.
                    bool showShield = res.DefendEndTime > LJTime.ServerTime;
                    bool Explor = res.ExplorEndTime > LJTime.ServerTime;

                    // Defence takes priority. If its end is not yet past, the countdown is to it;
                    // otherwise it counts to the exploration end if that is ahead. For example, if
                    // defence has ended and exploration ends in 90 minutes, Span is 90 minutes.
                    if (res.DefendEndTime < LJTime.ServerTime)
                    {
                        if (res.ExplorEndTime > LJTime.ServerTime)
                        {
                            Span = res.ExplorEndTime - LJTime.ServerTime;
                        }
                    }
                    else
                    {
                        Span = res.DefendEndTime - LJTime.ServerTime;
                    }

                    string content = string.Empty;
                    // Spans at or under ResPointCountDown minutes get the "[ff1010]" prefix. For
                    // example, with a threshold of 30, 45 minutes left stays plain while 20
                    // minutes gets the prefix.
                    if (Span.TotalMinutes > LJUIUtils.Instance.GetGameMasterTab().ResPointCountDown)
                    {
                        content = LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span);
                    }
                    else
                    {
                        content = "[ff1010]" + LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span);
                    }

                    // With neither timer running, the point shows its current resource count
                    // instead of a countdown, and the panel red point turns on.
                    showPoint = (!showShield) && (!Explor);

                    if (showPoint)
                    {
                        imgRedPoint.Visible = showPoint;
                        content = res.CurrentResNum.ToString();
                    }

			        // Each point takes the next slot. Points beyond the last slot get no slot.
			        if (index >= ResourceNum)
			        {
			            continue;
			        }
			        resourceOreInfo[index].btnResource.Visible = true;
                    resourceOreInfo[index].FillData(resourceId, content, oresId, showShield, showPoint);

                    index++;
                }
            }
        }
    }
}
