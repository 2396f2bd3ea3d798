/*
 * Shows the rewards after a won maze fight. When the panel opens it asks the data layer for maze
 * logic info, and the callback writes the experience label, the maze coin label and up to three
 * reward slots from the drop list. Holding a reward icon opens a shared tips panel by setting
 * fields on singleton objects. OnUpdate hides that panel once more than 0.3 seconds of server time
 * have passed since the last hold. If scaling has not finished, Destroy only flags a delayed
 * destroy and releases nothing.
 */
using System;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelMazeFightWin : LJUIPanel
	{
		#region 属性

		private LJDtMazeLogic _maze = null;
		private LJUILabel labelMazeMoney;
		private LJUILabel labelExp;

		private ItemWrapper _item1 = new ItemWrapper();
		private ItemWrapper _item2 = new ItemWrapper();
		private ItemWrapper _item3 = new ItemWrapper();
		/// <summary>
		/// Holds the server time of the most recent hold on a reward icon. OnIconClick overwrites
		/// it and OnUpdate measures the tips timeout from it.
		/// </summary>
		System.DateTime time = LJTime.ServerTime;
		#endregion

		#region 方法

		public LJUIPanelMazeFightWin(int id) : base(id)
		{

		}

		/// <summary>
		/// Both labels start at "0". If the drop list is null, FillData returns before writing the
		/// experience, so both labels keep showing zero.
		/// </summary>
		public override void IntialValues()
		{
			LJUIButton okBtn = FindWidget<LJUIButton>("LJUIButtonFight");
			labelMazeMoney = FindWidget<LJUILabel>("LJUILabelMoney");
			labelMazeMoney.SetText("0");

			labelExp = FindWidget<LJUILabel>("LJUILabelExp");
			labelExp.SetText("0");

			okBtn.AddMsgHandler(OnClickBtnGoOn);

			FindItemWidget();
		}
		public void FindItemWidget()
		{
			_item1.ImgIcon = FindWidget<LJUIImage>("LJUIImageItemIcon1");
			_item1.LabSign = FindWidget<LJUILabel>("LJUILabelSign1");
			_item1.ImgQuality = FindWidget<LJUIImage>("LJUIImageSignSide1");
			_item1.ImgFrag = FindWidget<LJUIImage>("LJUIImageChipIcon1");
			_item1.BtnIcon = FindWidget<LJUIButton>("LJUIButtonExped1");
			
			// Hold events must reach OnIconClick, because that handler acts only when the button
			// state is Hold.
			_item1.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
			_item1.BtnIcon.AddMsgHandler(OnIconClick);

			_item2.ImgIcon = FindWidget<LJUIImage>("LJUIImageItemIcon2");
			_item2.LabSign = FindWidget<LJUILabel>("LJUILabelSign2");
			_item2.ImgQuality = FindWidget<LJUIImage>("LJUIImageSignSide2");
			_item2.ImgFrag = FindWidget<LJUIImage>("LJUIImageChipIcon2");
			_item2.BtnIcon = FindWidget<LJUIButton>("LJUIButtonExped2");
			_item2.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
			_item2.BtnIcon.AddMsgHandler(OnIconClick);

			_item3.ImgIcon = FindWidget<LJUIImage>("LJUIImageItemIcon3");
			_item3.LabSign = FindWidget<LJUILabel>("LJUILabelSign3");
			_item3.ImgQuality = FindWidget<LJUIImage>("LJUIImageSignSide3");
			_item3.ImgFrag = FindWidget<LJUIImage>("LJUIImageChipIcon3");
			_item3.BtnIcon = FindWidget<LJUIButton>("LJUIButtonExped3");
			_item3.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
			_item3.BtnIcon.AddMsgHandler(OnIconClick);
		}
		/// <summary>
		/// While isScaleDone is false this call only sets delayDestroy and returns. The slots are
		/// released only by a call made after scaling is done, and nulling them makes any later
		/// call skip them.
		/// </summary>
		public override void Destroy()
		{
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			if (_item1 != null)
			{
				_item1.Release();
				_item1 = null;
			}
			if (_item2 != null)
			{
				_item2.Release();
				_item2 = null;
			}
			if (_item3 != null)
			{
				_item3.Release();
				_item3 = null;
			}
			labelMazeMoney = null;
			labelExp = null;
			base.Destroy();
		}

		public override void OnPanelShow()
		{
			// The reply arrives asynchronously through OnDataQuery. Until it does, the panel keeps
			// the zeros set in IntialValues.
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic,
				OnDataQuery,
				new LJDtQueryParam[]
				{
                    new LJDtMazeLogic.QPMazeLogicInfo()
				}));
		}

		public override void OnUpdate()
		{
			base.OnUpdate ();

			if (cachedTransform == null)
				return;
			// Example: a hold at time T shows the tips. At T+0.2 nothing changes; at T+0.35
			// TipsShow is cleared and the tips panel is hidden. A newer hold resets T.
			if(LJUIDataSign.Instance.TipsShow)
			{
				if((LJTime.ServerTime - time).TotalSeconds > 0.3f)
				{
					LJUIDataSign.Instance.TipsShow = false;
					LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
				}
			}
		}
		private void OnDataQuery(LJData data)
		{
			// If the reply is of another data type, _maze keeps any earlier maze data and FillData
			// still runs with it.
			if(data is LJDtMazeLogic)
			{
				_maze = data as LJDtMazeLogic;
			}

			if(_maze != null)
			{
				FillData();
			}
		}

		private void FillData()
		{
			// Clear hides only the icon and border images. Slots that get no drop this time
			// therefore stay hidden, while their count label and fragment mark keep their old
			// state.
			_item1.Clear();
			_item2.Clear();
			_item3.Clear();
            if (_maze.DropGoods == null)
                return;

			labelExp.SetText( _maze.CharExp.ToString());

			// dex counts only non-coin drops. Example: drops [coin, item A, equip B, item C, item
			// D] put A in slot 1, B in slot 2 and C in slot 3, and D is ignored. When several coin
			// entries appear, the last one sets the label.
			int dex = 0;
			for (int i=0; i<_maze.DropGoods.Count; ++i)
			{
				if(_maze.DropGoods[i].TypeEnum == LJDropDownEnum.MysticCastleCoin)//明塔金币
				{
					labelMazeMoney.SetText(_maze.DropGoods[i].Num.ToString());
				}
				else//物品
				{
					dex++;
					if(dex == 1)
					{
						FillItem(_maze.DropGoods[i],_item1);
					}
					if(dex == 2)
					{
						FillItem(_maze.DropGoods[i],_item2);
					}
					if(dex == 3)
					{
						FillItem(_maze.DropGoods[i],_item3);
					}
				}
			}
		}

		/// <summary>
		/// Only Item and Equipment drops are drawn, and only if their config tab is found. Any
		/// other drop still uses up a slot position in FillData, and that slot stays hidden.
		/// </summary>
		private void FillItem(LJGoodsInfo info,ItemWrapper item)
		{
			if(info.TypeEnum == LJDropDownEnum.Item)
			{
				LJDtPItemTab tab = LJUIUtils.Instance.GetItemTab(info.ConfigId);
				if(tab != null)
				{
					item.FillData(tab.IconResId,tab.Quality,(LJItemTypeEnum)tab.Type,info.ConfigId,info.Num);
				}
			}
			if(info.TypeEnum == LJDropDownEnum.Equipment)
			{
				LJDtEquipTab tab = LJUIUtils.Instance.GetEquipTab(info.ConfigId);
				if(tab != null)
				{
					item.FillData(tab.IconResId,tab.Quality,LJItemTypeEnum.Equip,info.ConfigId,info.Num);
				}
			}
		}
		private void OnClickBtnGoOn(object obj)
		{
			LJUIDataFight.Instance.RaiseMazeFightResult(1);
		}
		private void OnIconClick(object obj)
		{
			// On a hold, time is refreshed before the TipsShow check. The tips panel is opened
			// only once, and its key, position and size are copied from this button.
			LJUIButton btn = (LJUIButton)obj;
			if(btn.GetButtonState() == LJUIButton.OperateType.Hold)
			{
				time = LJTime.ServerTime;
				if(!LJUIDataSign.Instance.TipsShow)
				{
					LJUIDataSign.Instance.TipsShow = true;
					LJUIDataSign.Instance.itemKey = btn.userData;
					LJUIDataSign.Instance.TipsPosition = btn.cachedTransform.position;
					LJUIDataSign.Instance.IconSize = NGUIMath.CalculateRelativeWidgetBounds(btn.cachedTransform).size;
					LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform,LJUIDataSign.Instance.TipsPosition);
					LJUIDataMap.Instance.showTips = tipsType.FightTips;
					LJUIDataSign.Instance.ShowCanEquipHeros = false;
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISignTips,false, false, false, null);
				}
			}
		}
		#endregion

		#region 内部类
		/// <summary>
		/// Groups the widgets of one reward slot so that the slot can be filled, hidden or released
		/// as a whole.
		/// </summary>
		private class ItemWrapper
		{
			public int ItemId;
			public LJUIImage ImgIcon;
			public LJUIImage ImgQuality;
			public LJUIImage ImgFrag;
			public LJUIButton BtnIcon;
			public LJUILabel LabSign;

			public ItemWrapper()
			{

			}

			public void FillData(int iconId,
				int quality,
				LJItemTypeEnum itemType,
				int configId,
				int num)
			{
				// The config id stored here is later passed by OnIconClick as the tips itemKey.
				BtnIcon.userData = configId.ToString();
				string borderName = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)quality);
				ImgQuality.Visible = true;
				ImgQuality.SetSpriteByName(borderName);

				ImgIcon.Visible = true;
				ImgIcon.SetIcon(iconId);

				LabSign.SetText(num.ToString());

				// The fragment mark is shown only for Frag and HeroFrag types and is hidden for
				// every other type.
				ImgFrag.Visible =
					itemType == LJItemTypeEnum.Frag || itemType == LJItemTypeEnum.HeroFrag;
			}

			public void Clear()
			{
				if (ImgIcon != null)
				{
					ImgIcon.Visible = false;
				}
				if (ImgQuality != null)
				{
					ImgQuality.Visible = false;
				}
			}

			/// <summary>
			/// Only the icon and quality images are destroyed. The button and label references are
			/// just dropped, and ImgFrag is left as it is.
			/// </summary>
			public void Release()
			{
				if (ImgIcon != null)
				{
					ImgIcon.Destroy();
					ImgIcon = null;
				}
				if (ImgQuality != null)
				{
					ImgQuality.Destroy();
					ImgQuality = null;
				}
				BtnIcon = null;
				LabSign = null;
			}
		}
		#endregion
	}
}
