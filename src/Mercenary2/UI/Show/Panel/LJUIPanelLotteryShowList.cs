/*
 * Shows a box drop preview. Items listed in the game master table's BoxDropShow are looked up in
 * the equipment and item config tables, grouped by kind, sorted by quality and shown as icon rows
 * in a scroll list. FillData builds up to 15 rows when the panel opens, and FillDataEx, called
 * from each OnUpdate, then appends one more row per frame until all are shown. Holding a row fills
 * the shared LJUIDataSign tip fields and opens the sign tips panel, and OnUpdate hides it once no
 * hold has been seen for 0.3 seconds of server time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelLotteryShowList:LJUIPanel
	{
		/// <summary>
		/// Widgets of one scroll row plus the config ID it shows; kept in _wrappers in row order,
		/// so a row index taken from a button also indexes this list.
		/// </summary>
		class ItemWrapper
		{
			public int ItemId = 0;
			public LJUIImage ImgIcon = null;
			public LJUIImage ImgQuality = null;
			public LJUIImage ImgFrag = null;
			public LJUIButton BtnIcon = null;

			public GameObject objPlunderChip = null;
			//成就章碎片
			public LJUIImage imgPlunderChip1 = null;
			public LJUIImage imgPlunderChip2 = null;
			public LJUIImage imgPlunderChip3 = null;
			public LJUIImage imgPlunderChip4 = null;
			public LJUIImage imgPlunderChip5 = null;

			void SetPlunderChip(int nPos) 
			{
			}

			public void FillData(int itemId, int iconId, int quality, LJItemTypeEnum shopItemType, int index,string param)
			{
				var quaIcon = LJUIUtils.Instance.GetItemBIconByQuality(shopItemType, (byte)quality);
				ImgQuality.SetSpriteByName(quaIcon);
				ImgIcon.SetIcon(iconId);
				if (shopItemType == LJItemTypeEnum.Frag || shopItemType==LJItemTypeEnum.HeroFrag)
				{
					ImgFrag.Visible = true;
				}
				else
				{
					ImgFrag.Visible = false;
				}
				this.ItemId = itemId;
				// The row index is stored as text on the button; OnItemClick converts it back to
				// pick this wrapper from _wrappers.
				BtnIcon.userData = index.ToString();

				int nPlunderChipPos = 0;
				// Only ExclusiveMaterialChip items read param, as an integer chip position; an
				// empty param leaves 0, and non-numeric text makes int.Parse throw.
				if (shopItemType == LJItemTypeEnum.ExclusiveMaterialChip)       	
				{
					if (!string.IsNullOrEmpty(param) == true)
					{
						nPlunderChipPos = int.Parse(param);
					}
				}

				SetPlunderChip(nPlunderChipPos);
			}

			public void Release()
			{
				if (null != ImgIcon)
				{
					ImgIcon.Destroy();
					ImgIcon = null;
				}
				if (null != ImgQuality)
				{
					ImgQuality.Destroy();
					ImgQuality = null;
				}
				if (null != imgPlunderChip1)
				{
					imgPlunderChip1.Destroy();
					imgPlunderChip1 = null;
				}
				if (null != imgPlunderChip2)
				{
					imgPlunderChip2.Destroy();
					imgPlunderChip2 = null;
				}
				if (null != imgPlunderChip3)
				{
					imgPlunderChip3.Destroy();
					imgPlunderChip3 = null;
				}
				if (null != imgPlunderChip4)
				{
					imgPlunderChip4.Destroy();
					imgPlunderChip4 = null;
				}
				if (null != imgPlunderChip5)
				{
					imgPlunderChip5.Destroy();
					imgPlunderChip5 = null;
				}
				objPlunderChip = null;

			}
		}

		/// <summary>
		/// Flattened view of one entry from either config table; param is only set for entries from
		/// the item table, so equipment rows pass null.
		/// </summary>
		class ItemGroup
		{
			public int ID;
			public int IconId;
			public int Quality;
			public LJItemTypeEnum Type;
			public string param;
		}

		/// <summary>
		/// Name of the row prefab appended to the scroll list; rows are then looked up as this name
		/// followed by their index, e.g. the third row as ItemName + 2.
		/// </summary>
		private const string ItemName = "LJUIButtonSelectHero";
		private GameObject _goScrollList = null;

		private LJUIScrollist _scrollList = null;

		private List<ItemWrapper> _wrappers = new List<ItemWrapper>();
		private List<ItemGroup> _items = new List<ItemGroup>();

		private int _itemIndex = 0;
		DateTime time = LJTime.ServerTime;
		public LJUIPanelLotteryShowList(int id) : base(id)
		{
		}

		public override void IntialValues()
		{
			_goScrollList = FindChild("ScrollPanel", cachedTransform).gameObject;
			_scrollList = FindWidget<LJUIScrollist>("ScrollPanel");
			// The scroll panel stays hidden until FillData has built the list, and stays hidden if
			// either config table is missing.
			NGUITools.SetActive(_goScrollList, false);
		}

	
		public override void OnPanelShow()
		{
			FillData();
		}

		/// <summary>
		/// Compares the second argument to the first to sort from highest to lowest quality, e.g.
		/// qualities 3, 5, 1 become 5, 3, 1; List.Sort is not stable, so equal qualities may come
		/// out in any order.
		/// </summary>
		static Comparison<ItemGroup> ComparerDescend = delegate(ItemGroup group1, ItemGroup group2)
		{
			return group2.Quality.CompareTo(group1.Quality);
		};

		private void FillData()
		{
			_scrollList.ClearItem();
			_wrappers.Clear();
			_items.Clear();
			_itemIndex = 0;

			var dtEquip = LJUIUtils.Instance.GetEquipCfg();
			if (dtEquip == null)
			{
				return;
			}
			var dtItem = LJUIUtils.Instance.GetItemCfg();
			if (dtItem == null)
			{
				return;
			}
			List<ItemGroup> equipItems = new List<ItemGroup>();
			List<ItemGroup> starItems = new List<ItemGroup>();
			List<ItemGroup> plunderItems = new List<ItemGroup>();
			List<ItemGroup> exchangeItems = new List<ItemGroup>();
			List<ItemGroup> breakItems = new List<ItemGroup>();
			List<ItemGroup> plunderchipsItems = new List<ItemGroup>();

			//GameMasterTab.xls 
			var boxList = LJUIUtils.Instance.GetGameMasterTab().BoxDropShow;
			for (var i = 0; i < boxList.Count; i++)
			{
				var itemId = boxList[i];
				// Each ID is tried as equipment first and only then as a normal item; IDs found in
				// neither table are skipped.
				var equipTab = dtEquip.GetTab(itemId) as LJDtEquipTab;
				if (equipTab != null)
				{
					var determine = new ItemGroup();
					determine.ID = equipTab.Id;
					determine.IconId = equipTab.IconResId;
					determine.Quality = equipTab.Quality;
					determine.Type = LJItemTypeEnum.Equip;
					equipItems.Add(determine);
				}
				else
				{
					var itemTab = dtItem.GetTab(itemId) as LJDtPItemTab;
					if (itemTab != null)
					{
						var determine = new ItemGroup();
						determine.ID = itemTab.Id;
						determine.IconId = itemTab.IconResId;
						determine.Quality = itemTab.Quality;
						determine.Type = (LJItemTypeEnum)itemTab.Type;
						determine.param = itemTab.Params;

						// Item types matched by none of these checks go into no bucket and so
						// never appear in the list.
						if (15 == itemTab.Type)
						{
							starItems.Add(determine);
						}
						//【劫取掉落】
						if ((byte)LJItemTypeEnum.PlunderChip == itemTab.Type)
						{
							plunderItems.Add(determine);
						}
						//【兑换生成掉落】
						if ((byte)LJItemTypeEnum.ExchangeItem == itemTab.Type)
						{
							exchangeItems.Add(determine);
						}
						//【破碎生成掉落】
						if ((byte)LJItemTypeEnum.StarLevelUpItem == itemTab.Type)
						{
							breakItems.Add(determine);
						}
						//【独家材料章碎片】
						if ((byte)LJItemTypeEnum.ExclusiveMaterialChip == itemTab.Type)
						{
							plunderchipsItems.Add(determine);
						}
					}
				}
			}

			equipItems.Sort(ComparerDescend);
			starItems.Sort(ComparerDescend);
			plunderItems.Sort(ComparerDescend);
			exchangeItems.Sort(ComparerDescend);
			breakItems.Sort(ComparerDescend);
			plunderchipsItems.Sort(ComparerDescend);

			// Buckets are joined in a fixed order: equipment, type 15, exchange, break, plunder,
			// then exclusive chip items, each already sorted by quality.
			for (var i = 0; i < equipItems.Count; i++)
			{
				_items.Add(equipItems[i]);
			}
			for (int i = 0; i < starItems.Count; i++)
			{
				_items.Add(starItems[i]);
			}

			for (int i = 0; i < exchangeItems.Count; i++)
			{
				_items.Add(exchangeItems[i]);
			}
			for (int i = 0; i < breakItems.Count; i++)
			{
				_items.Add(breakItems[i]);
			}
				
			for (int i = 0; i < plunderItems.Count; i++)
			{
				_items.Add(plunderItems[i]);
			}
			for (int i = 0; i < plunderchipsItems.Count; i++)
			{
				_items.Add(plunderchipsItems[i]);
			}

			NGUITools.SetActive(_goScrollList, true);

			_itemIndex = 0;

			// The first pass builds at most 15 rows. On the 15th row the loop breaks before
			// incrementing, leaving _itemIndex on the last built row (14), which FillDataEx
			// expects; with 10 items the loop instead ends with _itemIndex at 10.
			while (_itemIndex < _items.Count)
			{
				_scrollList.AppendItem(ItemName, -1);
				var wrapper = new ItemWrapper();
				wrapper.ImgIcon = _scrollList.FindWidget<LJUIImage>(ItemName + _itemIndex, "LJUIImageGrayProp");
				wrapper.ImgQuality = _scrollList.FindWidget<LJUIImage>(ItemName + _itemIndex, "LJUIImageGraFrame");
				wrapper.ImgFrag = _scrollList.FindWidget<LJUIImage>(ItemName + _itemIndex, "LJUIImageChipIcon1");
				wrapper.BtnIcon = FindWidget<LJUIButton>(ItemName + _itemIndex);
				wrapper.BtnIcon.AddMsgHandler(OnItemClick);
				wrapper.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
				wrapper.FillData(_items[_itemIndex].ID, _items[_itemIndex].IconId, _items[_itemIndex].Quality,_items[_itemIndex].Type, _itemIndex,_items[_itemIndex].param);
				_wrappers.Add(wrapper);
				if (_wrappers.Count == 15)
				{
					break;
				}
				_itemIndex += 1;
			}
		}
		private void FillDataEx()
		{
			// Builds one more row per call; e.g. with 20 items and _itemIndex left at 14, rows 15
			// to 19 are added over the next five updates, and nothing is added after the last
			// item.
			if (_itemIndex + 1 < _items.Count)
			{
				_itemIndex++;
				_scrollList.AppendItem(ItemName, -1);
				var wrapper = new ItemWrapper();
				var index = _itemIndex;
				wrapper.ImgIcon = _scrollList.FindWidget<LJUIImage>(ItemName + _itemIndex, "LJUIImageGrayProp");
				wrapper.ImgQuality = _scrollList.FindWidget<LJUIImage>(ItemName + _itemIndex, "LJUIImageGraFrame");
				wrapper.ImgFrag = _scrollList.FindWidget<LJUIImage>(ItemName + _itemIndex, "LJUIImageChipIcon1");
				wrapper.BtnIcon = FindWidget<LJUIButton>(ItemName + _itemIndex);
				wrapper.BtnIcon.AddMsgHandler(OnItemClick);
				wrapper.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
				wrapper.FillData(_items[index].ID, _items[index].IconId, _items[index].Quality,_items[index].Type, index,_items[index].param);
				_wrappers.Add(wrapper);
			}
		}

	
		private void OnItemClick(object obj)
		{
			LJUIButton button = (LJUIButton)obj;
			var index = Convert.ToInt32(button.userData);
			// Only a hold opens the tip; every hold event refreshes time, which keeps an open tip
			// from being closed by OnUpdate.
			if (button.GetButtonState() == LJUIButton.OperateType.Hold)
			{
				time = LJTime.ServerTime;
				// The shared tip fields are filled before the tips panel is shown, with position
				// and size taken from the row's quality frame.
				if (LJUIDataSign.Instance.TipsShow == false)
				{
					LJUIDataSign.Instance.TipsShow = true;
					int itemTID = _wrappers[index].ItemId;
					LJUIDataSign.Instance.itemKey = itemTID.ToString();
					LJUIDataSign.Instance.TipsPosition = _wrappers[index].ImgQuality.cachedTransform.position;
					LJUIDataSign.Instance.IconSize = NGUIMath.CalculateRelativeWidgetBounds(_wrappers[index].ImgQuality.cachedTransform.parent).size;
					LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform,LJUIDataSign.Instance.TipsPosition,false);
					LJUIDataMap.Instance.showTips = tipsType.FightTips;
					LJUIDataSign.Instance.ShowCanEquipHeros = false;
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISignTips, false, false);
				}
			}
		}

		public override void Destroy()
		{
			// While the panel's scaling has not finished, destruction is only flagged through
			// delayDestroy and nothing is released yet.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}

			_scrollList = null;

			if (null != _wrappers)
			{
				for (var i = 0; i < _wrappers.Count; i++)
				{
					_wrappers[i].Release();
				}
				_wrappers.Clear();
				_wrappers = null;
			}

			base.Destroy();
		}

		public override void OnUpdate()
		{
			if (cachedTransform == null)
			{
				return;
			}

			if (LJUIDataSign.Instance.TipsShow == true)
			{
				// Closes the tip once more than 0.3 seconds of server time have passed since the
				// last hold, by clearing TipsShow and sending a hide message for the tips panel.
				if ((LJTime.ServerTime - time).TotalSeconds > 0.3f)
				{
					LJUIDataSign.Instance.TipsShow = false;
					LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
				}
			}

			// Rows beyond the first 15 are added after the base update, one per frame, by
			// FillDataEx.
			base.OnUpdate();

			//动态化生产ScrollView
			FillDataEx();
		}
	}
}
