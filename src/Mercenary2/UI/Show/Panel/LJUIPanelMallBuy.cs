/*
 * Shows one mall or alliance-honour purchase, lets the player pick a quantity, and sends the buy
 * request to the data layer. The item being bought is read from the LJUIDataMall singleton. Show
 * chooses one of two paths by BuyAllianceHonour. The alliance path fills the view at once and
 * waits for a change event carrying the buy result. The mall path fills the view only after the
 * player, shop-special config and shop query replies have all arrived in OnDataQuery. The quantity
 * buttons change _buyNum, UpdateInfo clamps it and recomputes _totalPrice, and the buy button
 * checks that total against the player's currency or honour.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.TalkingDataShareSdk;
using UnityEngine;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelMallBuy:LJUIPanel
	{
		/// <summary>
		/// Message this panel raises through SendMessage when a mall buy request has been sent, or
		/// when an alliance buy result arrives.
		/// </summary>
		public const string BuyBtnEvent = "BuyBtnEvent";
		private LJUILabel _labelEquipName;
		private LJUILabel _labelKeepNum;
		private LJUILabel _labelBuyNum;
		private LJUILabel _labelBuyTotalPrice;
		private LJUILabel _labelDesc;
		private LJUILabel _labelItemPrice;
		private LJUIImage _imgEquipIcon;
		private LJUIImage _imgEquipQuality;
		private LJUIImage _imgCostType1;
		private LJUIImage _imgCostType2;
		private LJUIButton _btnBuy;
		private LJUIButton _btnUp;
		private LJUIButton _btnUpDouble;
		private LJUIButton _btnDown;
		private LJUIButton _btnDownDouble;
		/// <summary>
		/// Requested quantity. Each fill method resets it to 1, and UpdateInfo clamps it to
		/// MinBuyNum..MaxBuyNum, so the down buttons may push it below 1 only until that clamp
		/// runs.
		/// </summary>
		private int _buyNum = 1;
		private const int MinBuyNum = 1;
		private const int MaxBuyNum = 9999;
		private LJDtPlayerMe _playerMe;
		private LJDtShopSpecialCfg _shopSpecialCfg;
		private LJDtShop _shop;
		private LJDtAlliance _alliance;
		/// <summary>
		/// Cost of the current quantity. The fill methods set it to the single-unit price,
		/// UpdateInfo recomputes it, and OnClickBuyBtn compares it with the player's balance.
		/// </summary>
		private int _totalPrice;
		
		public LJUIPanelMallBuy(int id)
				:base(id)
		{
		}
		
		public override void IntialValues()
		{
			///////////////////////////////////////////////////////////
			//1.找到对应组件

			_labelEquipName = FindWidget<LJUILabel>("LJUILabelEquipName");
			_labelKeepNum = FindWidget<LJUILabel>("LJUILabelSellNumber");
			_labelBuyNum = FindWidget<LJUILabel>("LJUILabelSellSum");
			_labelBuyTotalPrice = FindWidget<LJUILabel>("LJUILabelSumNumber");
			_labelDesc = FindWidget<LJUILabel>("LJUILabelState");
			_labelItemPrice = FindWidget<LJUILabel>("LJUIImageLabelCount");

			_imgEquipIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon");
			_imgEquipQuality = FindWidget<LJUIImage>("LJUIImageEquipSide");
			_imgCostType1 = FindWidget<LJUIImage>("LJUIImageJewel");
			_imgCostType2 = FindWidget<LJUIImage>("LJUIImageSumCoin");

			_btnBuy = FindWidget<LJUIButton>("LJUIButtonSell");
			_btnUp = FindWidget<LJUIButton>("LJUIButtonAdd");
			_btnUpDouble = FindWidget<LJUIButton>("LJUIButtonAddDouble");
			_btnDown = FindWidget<LJUIButton>("LJUIButtonSubtract");
			_btnDownDouble = FindWidget<LJUIButton>("LJUIButtonCutDouble");

			///////////////////////////////////////////////////////////
			//2.安装事件监听
			_btnBuy.AddMsgHandler(OnClickBuyBtn);
			_btnUp.AddMsgHandler(OnClickUpBtn);
			_btnUpDouble.AddMsgHandler(OnClickUpDoubleBtn);
			_btnDown.AddMsgHandler(OnClickDownBtn);
			_btnDownDouble.AddMsgHandler(OnClickDownDoubleBtn);
		}

		/// <summary>
		/// Returns false without sending anything if the base panel refuses to show. The alliance
		/// path registers OnDataChange on the alliance battle data, and Destroy removes that
		/// handler only while BuyAllianceHonour is still set.
		/// </summary>
		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
			{
				return false;
			}
			if(LJUIDataMall.Instance.BuyAllianceHonour)
			{
				// On this path only alliance data is queried, so the three-way null check in
				// OnDataQuery does not pass. FillAllianceItemData, called below, is what populates
				// the widgets.
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
				FillAllianceItemData();
			}
			else
			{
				//获取玩家信息
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
				//获取道具信息
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgShopSpecial, OnDataQuery, new LJData.QPAll()));
				//获取商店限购信息
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtShop, OnDataQuery, new LJDtShop.QPMallInfo()));
			}

			return true;
		}
		
		/// <summary>
		/// Acts only on alliance-battle shop-buy result parameters. It stores the returned honour,
		/// shows a success dialog built from _buyNum and the localized item name, and raises
		/// BuyBtnEvent. Each matching parameter in the list produces its own dialog.
		/// </summary>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
		{
			if(data is LJDtAllianceBattle)
			{
				for(int i = 0; i < changeParams.Count; ++i)
				{
					LJDtOperationParam changeParam = changeParams[i];
					if(changeParam is LJDtAllianceBattle.OPAllianceBattleShopBuyRes)
					{
						LJDtAllianceBattle.OPAllianceBattleShopBuyRes param = changeParam as LJDtAllianceBattle.OPAllianceBattleShopBuyRes;
						LJUIDataAllianceBattle.Instance.AllianceHonour = param.Honour;
						string strText = LJUIUtils.Instance.GetString("BuySucceed", new string[]{_buyNum.ToString(), LJUIUtils.Instance.GetString(LJUIDataMall.Instance.BuyName)});
						string strYes = LJUIUtils.Instance.GetString("Yes");
						LJUIUtils.Instance.ShowUIDialog(strText, strYes, string.Empty, DialogStyle.OK, null);
						SendMessage(BuyBtnEvent);
					}
				}
			}
		}

		/// <summary>
		/// While the scale animation is unfinished this only sets delayDestroy and returns, so
		/// nothing is released or unregistered on that call.
		/// </summary>
		public override void Destroy()
		{
			if(!isScaleDone)
			{
				delayDestroy = true;
				return;
			}

			if(LJUIDataMall.Instance.BuyAllianceHonour)
			{
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
			}
			// Cleared after the handler is removed, so the next Show takes the mall path unless
			// the flag is set again.
			LJUIDataMall.Instance.BuyAllianceHonour = false;
			_labelEquipName = null;
			_labelKeepNum = null;
			_labelBuyNum = null;
			_labelBuyTotalPrice = null;
			_labelItemPrice = null;
			_labelDesc = null;

			// The images are destroyed explicitly, while the labels and buttons are only
			// dereferenced.
			if (_imgEquipIcon != null)
			{
				_imgEquipIcon.Destroy();
				_imgEquipIcon = null;
			}

			if (_imgEquipQuality != null)
			{
				_imgEquipQuality.Destroy();
				_imgEquipQuality = null;
			}

			if (_imgCostType1 != null)
			{
				_imgCostType1.Destroy();
				_imgCostType1 = null;
			}

			if (_imgCostType2 != null)
			{
				_imgCostType2.Destroy();
				_imgCostType2 = null;
			}

			_btnBuy = null;
			_btnUp = null;
			_btnUpDouble = null;
			_btnDown = null;
			_btnDownDouble = null;

			_playerMe = null;
			_shopSpecialCfg = null;
			_shop = null;
			
			base.Destroy();
		}

		/// <summary>
		/// Shared callback for every query this panel sends. Replies may arrive in any order, so
		/// each reply is stored by its type and the fill waits until player, config and shop data
		/// are all present.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtPlayerMe)
			{
				_playerMe = data as LJDtPlayerMe; 
			}
			else if (data is LJDtShopSpecialCfg)
			{
				_shopSpecialCfg = data as LJDtShopSpecialCfg;	
			}
			if(data is LJDtShop)
			{
				_shop = data as LJDtShop;
			}

			if(data is LJDtAlliance)
			{
				_alliance = data as LJDtAlliance;
			}

			if ( _shopSpecialCfg != null && _playerMe != null && _shop != null )
			{
				// In alliance mode the fill is also held back until alliance data has arrived.
				if(LJUIDataMall.Instance.BuyAllianceHonour && _alliance == null)
					return;
				FillData();
			}
		}

		/// <summary>
		/// Fills the view from LJUIDataMall without any queried data. It shows AlreadyBuyNum in the
		/// owned-count label and uses BuyCostValue as both the unit price and the starting total.
		/// </summary>
		private void FillAllianceItemData()
		{
			_buyNum = 1;
			_labelEquipName.SetTextByKeyWord(LJUIDataMall.Instance.BuyName, string.Empty, string.Empty);
			_labelDesc.SetTextByKeyWord(LJUIDataMall.Instance.BuyDesc, string.Empty, string.Empty);
			_labelKeepNum.SetText(LJUIDataMall.Instance.AlreadyBuyNum.ToString(), 0);
			_labelBuyNum.SetText(_buyNum.ToString(), 0);

			int costValue = LJUIDataMall.Instance.BuyCostValue;
			_totalPrice = costValue;
			_labelBuyTotalPrice.SetText(costValue.ToString(), 0);
			_labelItemPrice.SetText(costValue.ToString(), 0);

			
			LJItemTypeEnum buyItemType = (LJItemTypeEnum)LJUIDataMall.Instance.ItemType;
			_imgEquipIcon.SetIcon(LJUIDataMall.Instance.BuyIconId);//页面显示图标
			string quality = LJUIUtils.Instance.GetItemBIconByQuality(buyItemType, (byte)LJUIDataMall.Instance.BuyQuality);
			_imgEquipQuality.SetSpriteByName(quality);//页面显示品质
			string spriteCost = LJUIUtils.Instance.GetMoneySpriteName((LJMoneyTypeEnum)LJUIDataMall.Instance.BuyCostType);
			_imgCostType1.SetSpriteByName(spriteCost);
			_imgCostType2.SetSpriteByName(spriteCost);
			_btnBuy.SetText("BuyItem", string.Empty, string.Empty);
		}

		/// <summary>
		/// Looks up the goods' shop-special tab and publishes it through LJUIDataMall.ShopTab. The
		/// owned count is taken from the player's bag.
		/// </summary>
		private void FillData()
		{
			_buyNum = 1;
		
			LJDtShopSpecialTab shopTab = _shopSpecialCfg.GetTab(LJUIDataMall.Instance.BuyGoodsId) as LJDtShopSpecialTab;
			LJUIDataMall.Instance.ShopTab = shopTab;
			int keepNum = GetKeepItemCount(LJUIDataMall.Instance.ItemId);
			_labelEquipName.SetTextByKeyWord(LJUIDataMall.Instance.BuyName, string.Empty, string.Empty);
			_labelDesc.SetTextByKeyWord(LJUIDataMall.Instance.BuyDesc, string.Empty, string.Empty);
			_labelKeepNum.SetText(keepNum.ToString(), 0);
			_labelBuyNum.SetText(_buyNum.ToString(), 0);
			
			int costValue = 0;;
			// AlreadyBuyNum of -1 means the goods have no tiered price, so the flat BuyCostValue
			// is used. Otherwise the price is that of the next purchase: with AlreadyBuyNum 2 it
			// is GetBuyPrice(3).
			if(LJUIDataMall.Instance.AlreadyBuyNum == -1)
			{
				costValue = LJUIDataMall.Instance.BuyCostValue;
			}
			else
			{
				costValue = LJUIDataMall.Instance.GetBuyPrice(LJUIDataMall.Instance.AlreadyBuyNum + 1);
			}
			_totalPrice = costValue;
			_labelBuyTotalPrice.SetText(costValue.ToString(), 0);
			_labelItemPrice.SetText(costValue.ToString(), 0);

			LJItemTypeEnum buyItemType = (LJItemTypeEnum)LJUIDataMall.Instance.ItemType;
			_imgEquipIcon.SetIcon(LJUIDataMall.Instance.BuyIconId);//页面显示图标
			string quality = LJUIUtils.Instance.GetItemBIconByQuality(buyItemType, (byte) LJUIDataMall.Instance.BuyQuality);
			_imgEquipQuality.SetSpriteByName(quality);//页面显示品质
			string spriteCost = LJUIUtils.Instance.GetMoneySpriteName((LJMoneyTypeEnum)LJUIDataMall.Instance.BuyCostType);
			_imgCostType1.SetSpriteByName(spriteCost);
			_imgCostType2.SetSpriteByName(spriteCost);
			_btnBuy.SetText("BuyItem", string.Empty, string.Empty);

		}
		
		/// <summary>
		/// Linear scan that returns Number from the first bag entry with a matching ItemId, or 0
		/// when none matches. It requires _playerMe to have been received.
		/// </summary>
		private int GetKeepItemCount(int itemId)
		{
			for(int i = 0; i < _playerMe.BagItems.Count; ++i)
			{
				LJDtBagItem item = _playerMe.BagItems[i];
				if(itemId == item.ItemId)
				{
					return item.Number;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// The alliance path checks _totalPrice against the stored honour, fails with error 213
		/// when it is short, and sends the item id as a string together with the quantity. Success
		/// is reported later through OnDataChange.
		/// </summary>
		private void OnClickBuyBtn(object data)
		{
			if(LJUIDataMall.Instance.BuyAllianceHonour)  //购买军团功勋
			{
				if(_totalPrice > LJUIDataAllianceBattle.Instance.AllianceHonour)
				{
					LJUIUtils.Instance.ShowUIErrorInfo(213, string.Empty);
					return;
				}
				LJDtAllianceBattle.OPAllianceBattleShopBuy dtShop = new LJDtAllianceBattle.OPAllianceBattleShopBuy();
				dtShop.ItemId = LJUIDataMall.Instance.ItemId.ToString();
				dtShop.IsAllianceShop = true;
				dtShop.ItemNum = _buyNum;
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, dtShop));
				return;
			}
			else
			{
				// The mall path checks currency first, then the purchase limit, then sends the
				// request. BuyBtnEvent is raised right after sending, without waiting for a
				// result.
				int costType = LJUIDataMall.Instance.BuyCostType;
				if(!CheckEnoughMoney(costType, _totalPrice))
				{
					// For diamonds, choosing OK opens the VIP panel. For gold, a dialog leading to
					// the buy dialog appears only when the exchange-gold function is open;
					// otherwise error 3 is shown. Dragon coin and race point use errors 7 and 6.
					// Any other cost type returns with no message.
					if(costType == (int)LJMoneyTypeEnum.Diamond)
					{
						string strText = LJUIUtils.Instance.GetString("DiamondLack");
						string strYes = LJUIUtils.Instance.GetString("Yes");
						string strNo = LJUIUtils.Instance.GetString("No");
						LJUIUtils.Instance.ShowUIDialog(strText, strYes, strNo, DialogStyle.OK_CLOSE, delegate(object obj) 
						                                {
							if(LJUIDataDialog.Instance.operate == OperateType.Ok)
							{
								LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIVip);
							}
							return ;
						});
					}
					if(costType == (int)LJMoneyTypeEnum.Gold)
					{
						if(LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ExchangeGold))
						{
							string strText = LJUIUtils.Instance.GetString("GoldLack");
							string strYes = LJUIUtils.Instance.GetString("Yes");
							string strNo = LJUIUtils.Instance.GetString("No");
							LJUIUtils.Instance.ShowUIDialog(strText, strYes, strNo, DialogStyle.OK_CLOSE, delegate(object obj) 
							                                {
								if(LJUIDataDialog.Instance.operate == OperateType.Ok)
								{
									LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdBuyDialog);
								}
								return ;
							});
						}
						else
						{
							LJUIUtils.Instance.ShowUIErrorInfo(3, string.Empty);
						}

					}

					if(costType == (int)LJMoneyTypeEnum.DragonCoin)
					{
						LJUIUtils.Instance.ShowUIErrorInfo(7, string.Empty);
					}
					if(costType == (int)LJMoneyTypeEnum.RacePoint)
					{
						LJUIUtils.Instance.ShowUIErrorInfo(6, string.Empty);
					}
					return;
				}

				// This checks only purchases already made, not the quantity now selected.
				if(!CheckItemAlreadyBuyNum())
				{
					LJUIUtils.Instance.ShowUIErrorInfo(175, string.Empty);
					return;
				}

				LJDtShop.OPMallBuy opMallBuy = new LJDtShop.OPMallBuy();
				opMallBuy.GoodsId = LJUIDataMall.Instance.BuyGoodsId;
				opMallBuy.BuyTimes = _buyNum;
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtShop, opMallBuy));

				// Recorded as soon as the request is sent, before any reply.
				LJUIDataMall.Instance.SucceedBuyNum = _buyNum;

				LJMoneyTypeEnum costTypeEnum = (LJMoneyTypeEnum)costType;
				string buyName = LJUIUtils.Instance.GetString(LJUIDataMall.Instance.BuyName);
				// Analytics are sent only for cost types from Diamond up to value 4, and they pass
				// the unit BuyCostValue rather than _totalPrice.
				if(costTypeEnum>=LJMoneyTypeEnum.Diamond && (int)costTypeEnum <= 4){
				LJTalkingDataShareSdkScript.Instance.OnPurchase(costTypeEnum.ToString()+"-buy"+buyName, _buyNum, LJUIDataMall.Instance.BuyCostValue);
				}
				UpsightSDK.Instance.lastDiaChangeType = "- bazaar item "+buyName;

				SendMessage(BuyBtnEvent);
			}
		}

		/// <summary>
		/// For goods with a recorded purchase count, the limit is the first value of the last
		/// BuyLimit row. The check fails once bought + buyNum reaches that limit; otherwise
		/// canBuyCount is what remains. With limit 20, 5 bought and buyNum 8, the check passes and
		/// canBuyCount is 7. If the goods are recorded but have no limit rows, canBuyCount stays 0.
		/// </summary>
		private bool CheckItemCount(int buyNum, out int canBuyCount, bool once)
		{
			canBuyCount = 0;
			if(_shop.Mall.BoxItemNums.ContainsKey(LJUIDataMall.Instance.BuyGoodsId))
			{
				int allBuyCount = _shop.Mall.BoxItemNums[LJUIDataMall.Instance.BuyGoodsId];
				LJDtShopSpecialTab shopTab = _shopSpecialCfg.GetTab(LJUIDataMall.Instance.BuyGoodsId) as LJDtShopSpecialTab;
				if(shopTab != null && shopTab.BuyLimit != null && shopTab.BuyLimit.Count > 0)
				{
					int allCanBuy = shopTab.BuyLimit[shopTab.BuyLimit.Count - 1][0];
					if(allBuyCount + buyNum >= allCanBuy)
						return false;
					canBuyCount = allCanBuy - (allBuyCount + buyNum);
				}
				return true;
			}
			// Goods with no recorded purchases report a room of 1 for a single step or 10 for a
			// double step.
			if(once)
			{
				canBuyCount++;
			}
			else
			{
				canBuyCount += 10;
			}
			return true;
		}

		/// <summary>
		/// Fails only when the recorded purchase count has already reached the limit in the last
		/// BuyLimit row. Goods with no record or no limit always pass.
		/// </summary>
		private bool CheckItemAlreadyBuyNum()
		{
			if(_shop.Mall.BoxItemNums.ContainsKey(LJUIDataMall.Instance.BuyGoodsId))
			{
				int allBuyCount = _shop.Mall.BoxItemNums[LJUIDataMall.Instance.BuyGoodsId];
				LJDtShopSpecialTab shopTab = _shopSpecialCfg.GetTab(LJUIDataMall.Instance.BuyGoodsId) as LJDtShopSpecialTab;
				if(shopTab != null && shopTab.BuyLimit != null && shopTab.BuyLimit.Count > 0)
				{
					int allCanBuy = shopTab.BuyLimit[shopTab.BuyLimit.Count - 1][0];
					if(allBuyCount >= allCanBuy)
						return false;
				}
				return true;
			}
			return true;
		}

		private void OnClickUpBtn(object data)
		{
			// Alliance purchases have no per-goods limit here, so only UpdateInfo's clamp bounds
			// the quantity.
			if(LJUIDataMall.Instance.BuyAllianceHonour)
			{
				_buyNum ++;
				UpdateInfo();
			}
			else
			{
				int canBuyCount = 0;
				// The check uses the current quantity, before the increment, and shows error 170
				// when the limit has been reached.
				if(CheckItemCount(_buyNum, out canBuyCount, true))
				{
					_buyNum ++; 
					UpdateInfo();
				}
				else
				{
					LJUIUtils.Instance.ShowUIErrorInfo(170, string.Empty);
				}
			}
		} 

		private void OnClickUpDoubleBtn(object data)
		{
			if(LJUIDataMall.Instance.BuyAllianceHonour)
			{
				_buyNum += 10;
				UpdateInfo();
			}
			else
			{
				int canBuyCount = 0;
				if(CheckItemCount(_buyNum, out canBuyCount, false))
				{
					// Adds the smaller of 10 and the remaining room. With limit 20, 5 bought and
					// buyNum 8, canBuyCount is 7 and the quantity becomes 15.
					if(canBuyCount >= 10)
						_buyNum += 10;
					else
						_buyNum += canBuyCount;
					UpdateInfo();
				}
				else
				{
					LJUIUtils.Instance.ShowUIErrorInfo(170, string.Empty);
				}
			}
		}

		private void OnClickDownBtn(object data)
		{
			// This can reach 0; UpdateInfo raises it back to 1.
			_buyNum --; 
			UpdateInfo();
		}

		private void OnClickDownDoubleBtn(object data)
		{
			_buyNum -= 10; 
			// The floor of 0 is then raised to 1 by UpdateInfo's clamp.
			if(_buyNum < 0)
				_buyNum = 0;
			UpdateInfo();
		}

		/// <summary>
		/// The checks are independent and at most one matches. Any cost type not listed leaves the
		/// result false, so the purchase is refused.
		/// </summary>
		private bool CheckEnoughMoney(int costType, int costValue)
		{
			bool enoughMoney = false;
			if (costType == (int)LJMoneyTypeEnum.Diamond)
			{
				enoughMoney = _playerMe.Diamond >= costValue;
			}
			if (costType == (int)LJMoneyTypeEnum.Gold)
			{
				enoughMoney = _playerMe.Gold >= costValue;
			}
			if (costType == (int)LJMoneyTypeEnum.DragonCoin)
			{
				enoughMoney = _playerMe.DragonMoney >= costValue;
			}
			if (costType == (int)LJMoneyTypeEnum.RacePoint)
			{
				enoughMoney = _playerMe.RacePoint >= costValue;
			}
			if(costType == (int)LJMoneyTypeEnum.MysticCastleCoin)
			{
				enoughMoney = _playerMe.MazeMoney >= costValue;
			}
			return enoughMoney;
		}

		private void UpdateInfo()
		{
			// Clamps first, so the price loop and labels never see a quantity outside 1..9999.
			_buyNum = Mathf.Clamp(_buyNum, MinBuyNum, MaxBuyNum);
			//限购
			if(!LJUIDataMall.Instance.BuyAllianceHonour && IsLimitBuy())
			{
				// For tiered goods, each unit is priced by its purchase index and the prices are
				// summed. With AlreadyBuyNum 2 and _buyNum 3, the prices for indexes 3, 4 and 5
				// are added. The item-price label then shows the last unit's price, here that of
				// index 5.
				_totalPrice = 0;
				int price = 0;
				for(int calBuyNum = 1; calBuyNum <= _buyNum; ++calBuyNum)
				{
					int times = LJUIDataMall.Instance.AlreadyBuyNum + calBuyNum;
					price = LJUIDataMall.Instance.GetBuyPrice(times);
					_totalPrice += price;
				}

				_labelItemPrice.SetText(price.ToString(), 0);
			}
			else
			{
				// Flat pricing applies to alliance purchases and untiered goods. The item-price
				// label keeps the value set by the fill method.
				_totalPrice = LJUIDataMall.Instance.BuyCostValue * _buyNum;
			}
			_labelBuyNum.SetText(_buyNum.ToString(), 0);
			_labelBuyTotalPrice.SetText(_totalPrice.ToString(), 0);
		}

		/// <summary>
		/// AlreadyBuyNum of -1 marks goods without tiered pricing; any other value, including 0,
		/// counts as limited.
		/// </summary>
		private bool IsLimitBuy()
		{
			return !(LJUIDataMall.Instance.AlreadyBuyNum == -1);
		}
	}
}
