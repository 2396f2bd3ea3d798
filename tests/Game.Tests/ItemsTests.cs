using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bag, shop and exchange jobs, each in a fresh game logged in to the stand-in server
    /// (its account as in stubs/GameServer: 1000 gold, 100 diamonds, 60 stamina, items 20001 x3
    /// and 20002 x10) and standing in the city, as StartLoginTests starts it.
    /// </summary>
    [Collection("Started game")]
    public class ItemsTests
    {
        private sealed class FreshGame : AssemblyLoadContext
        {
            private static readonly string[] Fresh = { "Assembly-CSharp", "UnityEngine", "Plugins", "GameServer", typeof(ItemsTests).Assembly.GetName().Name };
            private readonly string dir;

            public FreshGame(string dir)
                : base("ItemsTests", true)
            {
                this.dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(dir, name.Name + ".dll");
                return Array.IndexOf(Fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        private static void InCity(string job)
        {
            Assembly self = typeof(ItemsTests).Assembly;
            FreshGame context = new FreshGame(Path.GetDirectoryName(self.Location));
            try
            {
                Type fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(ItemsTests).FullName);
                fresh.GetMethod(nameof(RunInCity), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { job });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException is TargetInvocationException ? e.InnerException.InnerException : e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        private static object Login(string name, params object[] args)
        {
            return typeof(StartLoginTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        private static bool RunUntil(Func<bool> done, double seconds)
        {
            return (bool)Login("RunUntil", done, seconds);
        }

        private static void Tap(string path)
        {
            Login("Tap", path);
        }

        private static int Count(List<string> requests, string prefix)
        {
            return (int)Login("Count", requests, prefix);
        }

        private static void RunInCity(string job)
        {
            string work = Path.Combine(Path.GetTempPath(), "ItemsTests-" + Guid.NewGuid().ToString("N"));
            List<string> requests = new List<string>();
            Action<LJProtocolCode, string> received = (Action<LJProtocolCode, string>)Login("StartServer", work, requests);
            try
            {
                StartLoginTests.StartAndLogIn(requests);
                RunUntil(() => false, 1);
                typeof(ItemsTests).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { requests });
            }
            finally
            {
                GameServer.Program.Received -= received;
                GameServer.Program.Stop();
            }
        }

        /// <summary>
        /// The player's data as the data layer keeps it.
        /// </summary>
        private static LJDtPlayerMe Me()
        {
            LJDtPlayerMe me = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => me = d as LJDtPlayerMe,
                new LJDtPlayer.QPBase(), new LJDtPlayerMe.QPBag()));
            Assert.True(RunUntil(() => me != null, 5), "no player data");
            return me;
        }

        private static int Held(int itemId)
        {
            LJDtBagItem item = Me().GetBagItem(itemId);
            return item != null ? item.Number : 0;
        }

        /// <summary>
        /// Opens the bag and the info panel of one item (the tap on its cell).
        /// </summary>
        private static void OpenItem(int itemId)
        {
            if (!LJUIManager.IsPanelShow(LJUIGlobal.IdUIBag))
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBag, true, false, true);
                Assert.True(RunUntil(() => LJUIDataBag.Instance.bag.Count >= 4, 5), "the bag shows no items");
            }
            // The info panel of the item before closes as a tap beside it closes it.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBagInfo);
            GameObject bag = (GameObject)Login("FindShown", "LJUIPanelBag");
            Assert.True(RunUntil(() => Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.IsTouchable(bag.transform), 5), "the bag stays covered");
            Tap("LJUIPanelBag/LJUIScrollPanelHeroList/" + LJUIDataBag.Instance.GetUIItemByBagId(itemId));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBagInfo) && LJUIDataBag.Instance.curClickItem.tab != null
                && LJUIDataBag.Instance.curClickItem.tab.Key == itemId, 5), "no item info");
        }

        /// <summary>
        /// The bag shows the server's items; selling one raises the gold and drops the count,
        /// using one gives its contents (500 gold), shows them (190) and drops the count.
        /// </summary>
        [Fact]
        public void BagSellsAndUsesItems()
        {
            InCity(nameof(SellAndUse));
        }

        private static void SellAndUse(List<string> requests)
        {
            OpenItem(20002);
            Tap("LJUIPanelItemInfo/LJUIButtonSell");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBagSell), 5), "no sell panel");
            Tap("LJUIPanelSell/LJUIButtonSell");
            Assert.True(RunUntil(() => Held(20002) == 9, 5), "the sold item is still held");
            Assert.Equal(1020, Me().Gold);

            OpenItem(20001);
            Tap("LJUIPanelItemInfo/LJUIButtonUse");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityAward), 5), "no goods shown");
            Assert.True(RunUntil(() => Held(20001) == 2, 5), "the used item is still held");
            Assert.Equal(1520, Me().Gold);
        }

        /// <summary>
        /// Selling more than is held is refused: nothing leaves the bag and no gold arrives.
        /// </summary>
        [Fact]
        public void SellingMoreThanHeldIsRefused()
        {
            InCity(nameof(SellTooMany));
        }

        private static void SellTooMany(List<string> requests)
        {
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,
                new LJDtPlayerMe.OPBagSell { ItemId = 20002, Count = 11 }));
            Assert.True(RunUntil(() => Count(requests, "LJWarehouseSellGoodsCmd") == 1, 5), "the sale was not sent");
            RunUntil(() => false, 1);
            Assert.Equal(10, Held(20002));
            Assert.Equal(1000, Me().Gold);
        }

        /// <summary>
        /// The shop from the Shop building lists the server's goods; buying a row (x5) takes its
        /// price once (100 gold) and puts the five in the bag; goods the diamonds do not cover
        /// are refused before anything is sent.
        /// </summary>
        [Fact]
        public void ShopBuysWithGoldAndRefusesShortDiamonds()
        {
            InCity(nameof(BuyInShop));
        }

        private static void BuyInShop(List<string> requests)
        {
            Assert.True(LJUIDataShop.Instance.GoToShop(LJShopType.ShopGoods), "the shop is not open");
            Assert.True(RunUntil(() => Login("FindShown", "LJUIPanelShop/LJUIScrollPanelGoods/LJUIButtonGoods1") != null, 5), "the shop lists no goods");
            Tap("LJUIPanelShop/LJUIScrollPanelGoods/LJUIButtonGoods0");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIShopBuy), 5), "no buy panel");
            Tap("LJUIPanelShopBuy/LJUIButtonBuy");
            Assert.True(RunUntil(() => Held(20001) == 8, 5), "the goods are not in the bag");
            Assert.Equal(900, Me().Gold);

            Tap("LJUIPanelShop/LJUIScrollPanelGoods/LJUIButtonGoods1");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIShopBuy), 5), "no buy panel");
            Tap("LJUIPanelShopBuy/LJUIButtonBuy");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "no refusal");
            Assert.Equal(1, Count(requests, "LJShopBuyGoodsCmd"));
        }

        /// <summary>
        /// After the Shop building's shop, the maze's shop asks the server for its own goods and
        /// lists them.
        /// </summary>
        [Fact]
        public void EachShopTypeListsItsOwnGoods()
        {
            InCity(nameof(OpenTwoShops));
        }

        private static void OpenTwoShops(List<string> requests)
        {
            Assert.True(LJUIDataShop.Instance.GoToShop(LJShopType.ShopGoods), "the shop is not open");
            Assert.True(RunUntil(() => Login("FindShown", "LJUIPanelShop/LJUIScrollPanelGoods/LJUIButtonGoods1") != null, 5), "the shop lists no goods");
            Tap("LJUIPanelShop/LJUIButtonClose");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIShop), 5), "the shop stays open");
            Assert.True(LJUIDataShop.Instance.GoToShop(LJShopType.ShopMaze), "the maze shop is not open");
            Assert.True(RunUntil(() => Count(requests, "LJShopInfoCmd") == 2, 5), "the maze shop's goods were not asked");
            Assert.True(RunUntil(() => Login("FindShown", "LJUIPanelShop/LJUIScrollPanelGoods/LJUIButtonGoods1") != null, 5), "the maze shop lists no goods");
        }

        /// <summary>
        /// A shop's goods are asked afresh only after half an hour: the first look records the
        /// time, and the refresh is due once the server's clock has passed it by more.
        /// </summary>
        [Fact]
        public void ShopRefreshIsDueAfterHalfAnHour()
        {
            InCity(nameof(RefreshRule));
        }

        private static void RefreshRule(List<string> requests)
        {
            DateTime now = LJTime.ServerTime;
            Assert.False(LJUIDataShop.Instance.CheckRefreshShopTime(LJShopType.ShopMaze));
            LJTime.SetServerTime(now.AddMinutes(20));
            Assert.False(LJUIDataShop.Instance.CheckRefreshShopTime(LJShopType.ShopMaze));
            LJTime.SetServerTime(now.AddMinutes(31));
            Assert.True(LJUIDataShop.Instance.CheckRefreshShopTime(LJShopType.ShopMaze));
        }

        /// <summary>
        /// Stamina bought from the top bar's button (below the game master's GetTaskPhyicese) and
        /// its dialog costs the table's diamonds (50 for the first of the day) and adds its stamina (60).
        /// </summary>
        [Fact]
        public void StaminaIsBoughtWithDiamonds()
        {
            InCity(nameof(BuyStamina));
        }

        private static void BuyStamina(List<string> requests)
        {
            Tap("LJUIPanelMain/LJUIButtonEnergy");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdBuyDialog), 5), "no buy dialog");
            RunUntil(() => false, 0.5);
            Tap("LJUIPanelBuyDialog/LJUIButtonClose");
            Assert.True(RunUntil(() => Me().Diamond == 50, 5), "no diamonds spent");
            Assert.Equal(120, Me().CurStrength);
        }

        /// <summary>
        /// The top bar's gold button buys gold with diamonds: the day's first exchange costs 10
        /// diamonds and gives 1000 gold (PNumberSetting's ExchangeGold).
        /// </summary>
        [Fact]
        public void GoldIsBoughtWithDiamondsFromTheTopBar()
        {
            InCity(nameof(BuyGold));
        }

        private static void BuyGold(List<string> requests)
        {
            Tap("LJUIPanelMain/LJUIButtonGold");
            Assert.True(RunUntil(() => Me().Gold == 2000, 5), "no gold bought");
            Assert.Equal(90, Me().Diamond);
        }
        /// <summary>
        /// A silver box from the MagicBox building: the free draw shows what it gave, and picking
        /// it up puts it in the bag.
        /// </summary>
        [Fact]
        public void HeroBoxDrawShowsAndGivesItsGoods()
        {
            InCity(nameof(DrawBox));
        }

        private static void DrawBox(List<string> requests)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxMain, true);
            Assert.True(RunUntil(() => Count(requests, "LJCharBoxInfosCmd") > 0 && LJUIDataBox.Instance.Boxes != null && LJUIDataBox.Instance.Boxes.Count == 3, 5), "no boxes");
            Tap("LJUIPanelBoxMain/LJUIButtonSilverOne");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBoxGet), 5), "no draw result");
            Assert.Equal(20002, LJUIDataBox.Instance.BoxeItems[0].Id);
            // the price of drawing again, from the player the screen asked for as it was made
            Assert.Equal("100", Find(((GameObject)Login("FindShown", "LJUIPanelBoxGet")).transform, "LJUILabelAgainOneNum").GetComponent<UILabel>().text);
            RunUntil(() => false, 2);
            Tap(PathTo((GameObject)Login("FindShown", "LJUIPanelBoxGet"), "LJUIButtonBoxOne"));
            Assert.True(RunUntil(() => Held(20002) == 11, 5), "the goods are not in the bag");
        }

        /// <summary>
        /// Drawing a gold box again (50 diamonds) with no voucher and too few diamonds offers the
        /// diamond purchase instead of asking the server for the draw.
        /// </summary>
        [Fact]
        public void GoldBoxDrawnAgainWithoutDiamondsOffersThePurchase()
        {
            InCity(nameof(DrawGoldBoxAgain));
        }

        private static void DrawGoldBoxAgain(List<string> requests)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxMain, true);
            Assert.True(RunUntil(() => LJUIDataBox.Instance.Boxes != null && LJUIDataBox.Instance.Boxes.Count == 3, 5), "no boxes");
            Tap("LJUIPanelBoxMain/LJUIButtonGoldOne");
            for (int draws = 1; draws <= 2; draws++)
            {
                Assert.True(RunUntil(() => Count(requests, "LJCharBoxDrawCmd") == draws && LJUIManager.IsPanelShow(LJUIGlobal.IdUIBoxGet), 5), "no draw result");
                RunUntil(() => false, 2);
                GameObject panel = (GameObject)Login("FindShown", "LJUIPanelBoxGet");
                Tap(PathTo(panel, "LJUIButtonBoxOne"));
                Assert.True(RunUntil(() => Find(panel.transform, "LJUIButtonAgainOne").gameObject.activeInHierarchy, 5), "no draw-again button");
                Tap(PathTo(panel, "LJUIButtonAgainOne"));
            }
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "no purchase offered");
            Assert.Equal(0, Me().Diamond);
            Assert.Equal(2, Count(requests, "LJCharBoxDrawCmd"));
        }

        /// <summary>
        /// The path from the panel's object down to its child named name.
        /// </summary>
        private static string PathTo(GameObject panel, string name)
        {
            Transform found = Find(panel.transform, name);
            Assert.True(found != null, "no " + name);
            string path = found.name;
            for (Transform t = found.parent; t != null && t != panel.transform.parent; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        private static Transform Find(Transform root, string name)
        {
            if (root.name == name)
            {
                return root;
            }
            for (int i = 0; i < root.childCount; i++)
            {
                Transform found = Find(root.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
        /// <summary>
        /// The mall from the Mall building lists the server's goods; buying one takes its
        /// diamonds and puts it in the bag.
        /// </summary>
        [Fact]
        public void MallBuysGoods()
        {
            InCity(nameof(BuyInMall));
        }

        private static void BuyInMall(List<string> requests)
        {
            LJUIDataShop.Instance.GoToMall();
            Assert.True(RunUntil(() => Login("FindShown", "LJUIPanelMall/LJUIScrollPanelGoods/LJUIButtonGoods1") != null, 5), "the mall lists no goods");
            Assert.Equal("20 Diamond", ((GameObject)Login("FindShown", PathTo((GameObject)Login("FindShown", "LJUIPanelMall"), "LJUILabelPrice"))).GetComponent<UILabel>().text);
            Tap("LJUIPanelMall/LJUIScrollPanelGoods/LJUIButtonGoods0");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIMallBuy), 5), "no buy panel");
            RunUntil(() => false, 1);
            Tap(PathTo((GameObject)Login("FindShown", "LJUIPanelMallBuy"), "LJUIButtonSell"));
            Assert.True(RunUntil(() => Held(20001) == 4, 5), "the goods are not in the bag");
            Assert.Equal(80, Me().Diamond);
        }

        /// <summary>
        /// The jewel button lists the pay products; ordering one reaches the store stand-in,
        /// which answers unpaid: the progress panel closes, nothing is validated or added.
        /// </summary>
        [Fact]
        public void UnpaidPurchaseAddsNothing()
        {
            InCity(nameof(BuyUnpaid));
        }

        private static void BuyUnpaid(List<string> requests)
        {
            Tap("LJUIPanelMain/LJUIButtonJewel");
            Assert.True(RunUntil(() => Login("FindShown", "LJUIPanelPanRecharge/LJUIScrollPanelPay/LJUIButtonSelect1") != null, 5), "the pay list is empty");
            Tap("LJUIPanelPanRecharge/LJUIScrollPanelPay/LJUIButtonSelect0");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdCharge), 2), "the order did not reach the store");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdCharge), 5), "the unpaid answer did not close the progress panel");
            RunUntil(() => false, 1);
            Assert.Equal(0, Count(requests, "LJRechargeVaild"));
            Assert.Equal(100, Me().Diamond);
        }
        /// <summary>
        /// The assist bar's chest button opens the chest screen with the server's chests and
        /// keys; one opening and then ten each show what they gave and spend a chest and a key a
        /// time (the chest's list: 300 gold, two of 20002, 10 diamonds, in turn).
        /// </summary>
        [Fact]
        public void ChestsOpenOnceAndTenTimes()
        {
            InCity(nameof(OpenChests));
        }

        private static void OpenChests(List<string> requests)
        {
            Tap("LJUIPanelAssist/LJUIButtonOpen");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryMain), 5), "no chest screen");
            RunUntil(() => false, 1);
            Tap("LJUIPanelLotteryMain/LJUIButtonOpen");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryOpen), 5), "no opening panel");
            Tap("LJUIPanelLotteryOpen/LJUIButtonSell");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryGainMulti), 5), "no gains shown");
            Assert.Single(LJUIDataLottery.Instance.MallBoxRewardItems);
            Assert.True(RunUntil(() => Held(21001) == 11, 5), "the key is not used");

            Tap("LJUIPanelLotteryGainMulti/LJUIButtonEnsure");
            Tap("LJUIPanelLotteryMain/LJUIButtonOpen");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryOpen), 5), "no opening panel");
            Tap("LJUIPanelLotteryOpen/LJUIButtonAddDouble");
            Tap("LJUIPanelLotteryOpen/LJUIButtonSell");
            Assert.True(RunUntil(() => LJUIDataLottery.Instance.MallBoxRewardItems.Count == 10, 5), "ten openings not shown");
            Assert.True(RunUntil(() => Held(21002) == 1 && Me().Gold == 2200, 5), "the ten openings' chests or gains not in hand");
        }

        /// <summary>
        /// Reopened after ten openings have left two chests and two keys, the opening panel offers
        /// two openings, not the ten chosen before, and opening spends just those two.
        /// </summary>
        [Fact]
        public void OpeningCountFollowsTheChestsLeft()
        {
            InCity(nameof(OpenLastChest));
        }

        private static void OpenLastChest(List<string> requests)
        {
            Tap("LJUIPanelAssist/LJUIButtonOpen");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryMain), 5), "no chest screen");
            RunUntil(() => false, 1);
            Tap("LJUIPanelLotteryMain/LJUIButtonOpen");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryOpen), 5), "no opening panel");
            Tap("LJUIPanelLotteryOpen/LJUIButtonAddDouble");
            Tap("LJUIPanelLotteryOpen/LJUIButtonSell");
            Assert.True(RunUntil(() => Held(21002) == 2, 5), "ten openings not spent");

            Tap("LJUIPanelLotteryGainMulti/LJUIButtonEnsure");
            Tap("LJUIPanelLotteryMain/LJUIButtonOpen");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUILotteryOpen)
                && ((GameObject)Login("FindShown", "LJUIPanelLotteryOpen/LJUILabelSellSum")).GetComponent<UILabel>().text == "2", 5), "the count is not the two openings left");
            Tap("LJUIPanelLotteryOpen/LJUIButtonSell");
            Assert.True(RunUntil(() => LJUIDataLottery.Instance.MallBoxRewardItems.Count == 2 && Held(21002) == 0, 5), "not the two openings left are asked");
        }
        /// <summary>
        /// With the store stand-in set to paid (this test's own call), an order from the pay list
        /// is validated with the server: its diamonds (60) and VIP points arrive; the same order
        /// sent again is refused and adds nothing.
        /// </summary>
        [Fact]
        public void PaidPurchaseAddsDiamondsOnce()
        {
            InCity(nameof(BuyPaid));
        }

        private static void BuyPaid(List<string> requests)
        {
            Unibiller.PurchasesSucceed = true;
            Tap("LJUIPanelMain/LJUIButtonJewel");
            Assert.True(RunUntil(() => Login("FindShown", "LJUIPanelPanRecharge/LJUIScrollPanelPay/LJUIButtonSelect1") != null, 5), "the pay list is empty");
            Tap("LJUIPanelPanRecharge/LJUIScrollPanelPay/LJUIButtonSelect0");
            Assert.True(RunUntil(() => Me().Diamond == 160, 10), "no diamonds arrived");
            Assert.Equal(60, Me().VipExp);
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdCharge), 5), "the progress panel stays");

            string sent = (string)Login("Last", requests, "LJRechargeVaildCmd");
            string data = (string)System.Text.Json.Nodes.JsonNode.Parse(sent.Substring(sent.IndexOf(' ') + 1))["Data"];
            System.Text.Json.Nodes.JsonNode payment = System.Text.Json.Nodes.JsonNode.Parse(data);
            LJDtVipPay.RechargeVaildNotice again = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtVipPay, d => again = ((LJDtVipPay)d).rechargeVaildNotice,
                new LJDtVipPay.QPRechargeVaildReq { orderId = (string)payment["orderId"], receipt = (string)payment["receipt"], productid = (string)payment["productid"], Refresh = true }));
            Assert.True(RunUntil(() => again != null, 5), "no answer to the order sent again");
            Assert.Equal(0, again.result);
            Assert.Equal(160, Me().Diamond);
        }
        /// <summary>
        /// The level-up gift the city offers (186, then 187 with its rewards and VIP points),
        /// bought with the store stand-in set to paid by this test: its rewards show (190) and
        /// arrive.
        /// </summary>
        [Fact]
        public void LevelUpGiftIsBoughtAndItsRewardsShow()
        {
            InCity(nameof(BuyLevelGift));
        }

        private static void BuyLevelGift(List<string> requests)
        {
            Unibiller.PurchasesSucceed = true;
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityPanelMain), 5), "no activity panel");
            Tap("LJUIPanelActivity/LJUIButtonLevelUp");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityLevelUp), 5), "no level-up gift");
            RunUntil(() => false, 1);
            Assert.Equal("20", ((GameObject)Login("FindShown", "LJUIPanelActivityLevelUp/LJUILabelVIPExp")).GetComponent<UILabel>().text);
            Tap("LJUIPanelActivityLevelUp/LJUIButtonBuy");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityAward), 10), "no rewards shown");
            Assert.Equal(1500, Me().Gold);
            Assert.Equal(150, Me().Diamond);
            Assert.Equal(13, Held(20002));
        }
        /// <summary>
        /// The activity panel from the assist bar lists the server's activity entries; only the
        /// reached one can be claimed: its goods (500 gold) arrive and show (190), and it can no
        /// longer be claimed.
        /// </summary>
        [Fact]
        public void ActivityRewardIsClaimedOnce()
        {
            InCity(nameof(ClaimActivity));
        }

        private static void ClaimActivity(List<string> requests)
        {
            Tap("LJUIPanelAssist/LJUIButtonActivity");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityPanelMain), 5), "no activity panel");
            RunUntil(() => false, 1);
            GameObject panel = (GameObject)Login("FindShown", "LJUIPanelActivity");
            string reached = PathTo(panel, "LJUIItem0") + "/LJUIButtonGet";
            Assert.Null(Login("FindShown", PathTo(panel, "LJUIItem1") + "/LJUIButtonGet"));
            Tap(reached);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIActivityAward), 5), "no goods shown");
            Assert.True(RunUntil(() => Me().Gold == 1500, 5), "the claim gave nothing");
            Assert.True(RunUntil(() => Login("FindShown", reached) == null, 5), "the entry is still to claim");
        }

        /// <summary>
        /// The city shows the server's two city boxes; tapping one opens it: its goods (200 gold
        /// and one 20002) arrive and show (131); the Shop building's tap opens no box.
        /// </summary>
        [Fact]
        public void CityBoxOpensAndShowsItsGoods()
        {
            InCity(nameof(OpenCityBox));
        }

        private static void OpenCityBox(List<string> requests)
        {
            Cymevel.Mercenary2.CameraManager.LJCameraManager.Instance.ClickObject(GameObject.Find("Shop"));
            Cymevel.Mercenary2.CameraManager.LJCameraManager.Instance.ClickObject(GameObject.Find("CityBox(Clone)"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUICityBoxReward), 5), "no city box goods shown");
            Assert.True(RunUntil(() => Me().Gold == 1200, 5), "the box gave nothing");
            Assert.Equal(11, Held(20002));
            Assert.Equal(1, Count(requests, "LJCharPickCityBoxCmd"));
        }

        /// <summary>
        /// Opening one of the server's two city boxes leaves one box to show on the next visit.
        /// </summary>
        [Fact]
        public void CityBoxOpenedLowersTheCountByOne()
        {
            InCity(nameof(OpenOneCityBox));
        }

        private static void OpenOneCityBox(List<string> requests)
        {
            Assert.Equal(2, Me().cityBoxNum);
            Cymevel.Mercenary2.CameraManager.LJCameraManager.Instance.ClickObject(GameObject.Find("CityBox(Clone)"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUICityBoxReward), 5), "no city box goods shown");
            Assert.Equal(1, Me().cityBoxNum);
        }
    }
}
