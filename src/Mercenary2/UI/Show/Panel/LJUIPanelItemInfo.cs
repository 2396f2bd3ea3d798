/*
 * Shows details for the bag item the player clicked and forwards its button presses. IntialValues
 * must run first: it caches the labels, images and buttons, plus the six reward slots under
 * "GameObject1". It also wires the use, open, sell and detail buttons to handlers that only send
 * event name strings. SetData then takes an LJUIDataBag and fills the panel from its clicked item,
 * reading name, descriptions and sell price from the item's equipment or item table. Shop goods
 * whose table Params list several rewards switch to the six-slot reward view; every other item
 * uses the single-item view.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
 public  class LJUIPanelItemInfo : LJUIPanel{


public const string SellBtnClickEvent = "SellBtnClickEvent";

/// <summary>
/// The string sent is "CreateBtnClickEvent", so listeners must match that value rather than the
/// constant's name.
/// </summary>
public const string UseBtnClickEvent = "CreateBtnClickEvent";

public const string  DetailBtnClickEvent = "DetailBtnClickEvent";




/// <summary>
/// Holds the widgets of one reward slot; itemInfos keeps them in slot order.
/// </summary>
public class ItemInfo
{
	public LJUIButton  itemBtn;
	public LJUIImage  itemIcon ;
	public LJUIImage  itemQuality ;
	public LJUIImage  itemFrag ;
	public LJUILabel   itemCount ;
}


private LJUILabel nameLabel;
private LJUILabel numLabel;
private LJUILabel addDescLabel;
private LJUILabel dbLabel;
private LJUILabel costLabel;

private LJUIButton  sellBtn ;
private LJUIButton  useBtn;
private LJUIButton  OpenBtn;
private LJUIButton detailBtn;

private LJUIImage iconImage;
private LJUIImage sideImage;
private LJUIImage fragImage;
private LJUIImage heroFragImage;

private GameObject objNormal;
private GameObject  objRandom;
private ItemInfo[] itemInfos = new ItemInfo[6];

 public LJUIPanelItemInfo(int id):base(id) 
{

}

public override void  IntialValues ()
{
	nameLabel =   FindWidget<LJUILabel>("LJUILabelEquipName");
	numLabel =   FindWidget<LJUILabel>("LJUILabelEquipNumber");
	addDescLabel =	FindWidget<LJUILabel>("LJUILabelEquipInfo");
	dbLabel =	    FindWidget<LJUILabel>("LJUILabelIntroduce");
	costLabel =     FindWidget<LJUILabel>("LJUILabelSellNumber");
	
	sellBtn =  	FindWidget<LJUIButton>("LJUIButtonSell");
	useBtn =    FindWidget<LJUIButton>("LJUIButtonUse");
	// The open button is wired to the same handler as the use button below, so both send
	// UseBtnClickEvent.
	OpenBtn =    FindWidget<LJUIButton>("LJUIButtonOpen");
	
	iconImage =   FindWidget<LJUIImage>("LJUIImageEquipIcon");
	
	detailBtn =   FindWidget <LJUIButton>("LJUIButtonInfo");
	
	sideImage =       FindWidget<LJUIImage>("LJUIImageEquipSide");
	
	fragImage =       FindWidget<LJUIImage>("LJUIImageChipIcon");
	
	heroFragImage =       FindWidget<LJUIImage>("LJUIImageSoulIcon");
	
	
		//使用按钮
	useBtn.AddMsgHandler(OnUseBtnClick);
	
	//开启按鈕
	OpenBtn.AddMsgHandler(OnUseBtnClick);
		
		// 出售按钮
	sellBtn.AddMsgHandler(OnSellBtnClick);
 		
		//信息按钮
	detailBtn.AddMsgHandler(OnDetailBtnClick);
	
	// objRandom is the six-slot reward view and objNormal the single-item view; UpdateItemInfo
	// switches between them.
	objRandom =  FindChild("GameObject1",cachedTransform).gameObject;
	objNormal =  FindChild("GameObject0",cachedTransform).gameObject;
	
	for(int i=0; i<6; i++)
	{
		itemInfos[i] = new ItemInfo();
		// Slot widgets are searched only under objRandom and carry suffixes 1 to 6, so slot i uses
		// names ending in i+1.
		itemInfos[i].itemBtn = FindWidget<LJUIButton>("LJUIButtonSelectEquip" + (i+1),objRandom.transform);
		
		itemInfos[i].itemIcon  = FindWidget<LJUIImage>("LJUIImageEquipIcon" + (i+1),objRandom.transform);
		
		itemInfos[i].itemQuality  = FindWidget<LJUIImage>("LJUIImageEquipSide" + (i+1),objRandom.transform);
			
		itemInfos[i].itemFrag  = FindWidget<LJUIImage>("LJUIImageChipIcon" + (i+1),objRandom.transform);
			
		itemInfos[i].itemCount = FindWidget<LJUILabel>("LJUILabelEquipSum" + (i+1),objRandom.transform);
			
	}
		
}




private void OnSellBtnClick(System.Object obj)
{
	SendMessage(SellBtnClickEvent);
	


}

private void OnUseBtnClick(System.Object obj)
{
	SendMessage(UseBtnClickEvent);
	



}

private void OnDetailBtnClick(System.Object obj)
{
	SendMessage(DetailBtnClickEvent);
	

}


public override bool  SetData(LJUIData  data )
{
	if(base.SetData(data))
	{

		// Data of any other type leaves the panel unchanged, yet still returns true when the base
		// accepts it.
		if(data is LJUIDataBag)
		{
			UpdateItemInfo(((LJUIDataBag)data).curClickItem);
			UIUtils.LayoutChild(FindChild("LJUIItem1",cachedTransform).gameObject);
		}
		
		return true;
	}
	return false;

}


private void UpdateItemInfo(ClickItemInfo itemInfo)
{
	LJDtBagItem   bagItem = itemInfo.curClickItem;
	
	numLabel.SetText(bagItem.Number.ToString());
	
	
	//获取名字
	string name = string.Empty;
	
	string addDesc = string.Empty;
	
	// cost holds the owned count, not a price; it is what numLabel shows at the end.
	int  cost = bagItem.Number;
	
	string  dbStr = string.Empty;
	
	string singleCost = "0";
	
	// 使用 默认不显示
	useBtn.Visible = false;
	
	// The detail button is hidden for these resource types and shown for all others, such as
	// Equip, Frag, HeroFrag and ShopGoods.
	if(itemInfo.curClickItem.ResType == LJItemTypeEnum.CharExp
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.Gold 
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.HeroExp
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.MagicAdd
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.Box
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.Key
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.Crystal
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.Relive
		||itemInfo.curClickItem.ResType == LJItemTypeEnum.FighteReel
		|| itemInfo.curClickItem.ResType == LJItemTypeEnum.ItemBox
		
		|| itemInfo.curClickItem.ResType == LJItemTypeEnum.Other
		|| itemInfo.curClickItem.ResType == LJItemTypeEnum.RobItem
		|| itemInfo.curClickItem.ResType == LJItemTypeEnum.TechnologyBook)
	{
		detailBtn.Visible  = false;
	}
	else
	{
		detailBtn.Visible = true;
	}
	
		
	if(itemInfo.curClickItem.ResType == LJItemTypeEnum.Equip)
	{
		useBtn.Visible = false;
		
		// The as casts rely on itemInfo.tab matching the branch's table type; on a mismatch tab is
		// null and tab.Name throws NullReferenceException.
		LJDtEquipTab  tab= itemInfo.tab as LJDtEquipTab;
		name = tab.Name;
		
		singleCost = UIUtils.SpliteStr(tab.SellMoneys,'|',1);
		
		string addDescOrg = string.Empty;
		
		Dictionary<byte,float>   attrTypes = tab.AttrTypes;
	int objCount = 0;
		foreach(KeyValuePair<byte,float> kvp in attrTypes)
		{
			
			// Attribute keys are offset by 2000, e.g. key 3 becomes AttrEnum value 2003. That
			// enum's name is the key used to look up the localized attribute label.
			AttrEnum resAttrEnum = ((AttrEnum)(ushort)(kvp.Key+2000)) ;
			
			// A newline goes only between attributes, e.g. two entries give "A +10\nB +5" with no
			// trailing newline.
			if(objCount == attrTypes.Count-1)
			{
				addDescOrg += string.Format("{0}{1}{2}",LJUIUtils.Instance.GetString(resAttrEnum.ToString()) ," +",kvp.Value);	
			}
			else
			{
				addDescOrg += string.Format("{0}{1}{2}{3}",LJUIUtils.Instance.GetString(resAttrEnum.ToString()) ," +",kvp.Value,"\n");	
			}
			
			objCount ++;
		
		}
		dbStr = tab.Desc;
		addDesc  = addDescOrg;

		// Equipment hides the story label; the item branch shows it with DescStory.
		dbLabel.SetVisible(false);
	}
	else
	{
	
		// The use button appears only when the type is both a custom item and usable.
		if(LJUIDataBag.IsCustomItem(bagItem.ResType)&& LJUIDataBag.IsCanUse(bagItem.ResType))
		{
			useBtn.Visible = true;
		}
	

		LJDtPItemTab  tab= itemInfo.tab as LJDtPItemTab;
		name = tab.Name;
		addDesc = tab.Desc;
		
		singleCost = UIUtils.SpliteStr(tab.SellMoneys,'|',1);
		
		dbStr = tab.DescStory;
		dbLabel.SetVisible(true);
	}
	
	
	nameLabel.SetTextByKeyWord(name,string.Empty,string.Empty);
	numLabel.SetText(cost.ToString());
	addDescLabel.SetTextByKeyWord(addDesc,string.Empty,string.Empty);
	dbLabel.SetTextByKeyWord(dbStr,string.Empty,string.Empty);
	costLabel.SetText(singleCost);
	
	iconImage.SetIcon(bagItem.iconResId);
	
	// heroFragImage is hidden in both branches, so only fragImage marks fragment items.
	if(bagItem.ResType == LJItemTypeEnum.Frag
		||bagItem.ResType == LJItemTypeEnum.HeroFrag)
	{
		fragImage.SetVisible(true);
		heroFragImage.SetVisible(false);
	}
	else
	{
		fragImage.SetVisible(false);
		heroFragImage.SetVisible(false);
	}
	
	sideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(bagItem.ResType,(byte)bagItem.Quality));
			
			
	// Resets the slots and views so nothing from a previously shown item remains when the new item
	// is not shop goods.
	for(int i = 0; i< 6; i++)
			{
				itemInfos[i].itemBtn.Visible = false;
			}
			
			objNormal.SetActive(true);
				objRandom.SetActive(false);
			
			string param = string.Empty;
			// Params is read from the item table by ItemId for every item type. A missing row
			// leaves param empty and keeps the single-item view.
			LJDtPItemTab resItem = 	LJUIUtils.Instance.GetItemTab(bagItem.ItemId);
			if(resItem != null)
			{
				param = resItem.Params;
			}
			
			// Params is a comma list of "id|dropType|count" entries. The comma test means a list
			// with a single entry keeps the single-item view.
			if(bagItem.ResType == LJItemTypeEnum.ShopGoods
				&& !string.IsNullOrEmpty(param) && param.IndexOf(",") != -1)
					{
						string[] items = param.Split(',');
						if(items.Length > 0)
							
						{
							
							int coutn = 0;
							 
							if(items.Length > 0 && objRandom != null)
							{
								
								// The view switches before any entry is parsed, so if no entry is
								// valid, the reward view shows with every slot hidden.
								objRandom.SetActive(true);
				objNormal.SetActive(false);
							}
								
							
							for(int i = 0; i < items.Length; i++)
							{
								if(items[i].IndexOf("|") != -1)
								{	
									
									string[] parms = items[i].Split('|');
									// Entries without '|' or without exactly three fields are
									// skipped and use no slot. The numeric fields go through
									// int.Parse, which throws FormatException on non-numeric text.
									if(parms.Length == 3)
									{
										
									int itemID = int.Parse(parms[0]);
									DropGoodTypeEnum dropType = (DropGoodTypeEnum)(byte)int.Parse(parms[1]);
									int resID = 0;
									int quality = 0;
									 name =  string.Empty;
									
									 // If the drop type is neither equipment nor item, or the
									 // table row is missing, the slot gets icon 0, quality 0 and
									 // the Equip frame.
									 LJItemTypeEnum resType = LJItemTypeEnum.Equip;
										if(dropType == DropGoodTypeEnum.Equipment)
										{
											LJDtEquipTab equipTab = LJUIUtils.Instance.GetEquipTab(itemID);
											if(equipTab != null)
											{
												 resID =  equipTab.IconResId;
												 quality = equipTab.Quality;
												 name = equipTab.Name;
											}
										}
										else if(dropType == DropGoodTypeEnum.Item)
										{
											LJDtPItemTab pTab = LJUIUtils.Instance.GetItemTab(itemID);
											if(pTab != null)
											{
												 resID = pTab.IconResId;
												 quality = pTab.Quality;
												name = pTab.Name;
												 resType = (LJItemTypeEnum)pTab.Type;
											}
										}
									
									int num = int.Parse(parms[2]);
									
									// Only as many valid entries as itemInfos has slots are shown;
									// the rest are not displayed.
									if(coutn >= itemInfos.Length)
									{
										break;
									}
									itemInfos[coutn].itemBtn.Visible = true;
									
									
									itemInfos[coutn].itemIcon.SetIcon(resID);
									
									string sideSpir =  LJUIUtils.Instance.GetItemBIconByQuality(resType,(byte)quality);
									
									itemInfos[coutn].itemQuality.SetSpriteByName(sideSpir);
									
									itemInfos[coutn].itemFrag.Visible = resType == LJItemTypeEnum.Frag 
										|| resType == LJItemTypeEnum.HeroFrag;
									
									itemInfos[coutn].itemCount.SetText(num.ToString());
									coutn ++;
									}
								}
							}
						}
					}
				
	
	
}

///<summary>
/// 显示界面
/// </summary>
public override bool  Show(LJMsgUIShow.MsgArg arg)
{
	// Visible is read before base.Show so the open animation plays only when the panel was hidden;
	// an already visible panel sends PanelShow instead.
	bool wasShow = Visible;
	
	if(base.Show(arg))
	{
	
		if(! wasShow)
		{
			PlayAnimation("LJUIPanelEquipInfo","LJUIPanelEquipInfo_open");
		}
		else
		{
			SendMessage(LJUIDefine.PanelBaseMessage.PanelShow);
		}
		
		return true;
	}
	
	return false;
}

}
}
