/*
 * Shows sale details for the clicked bag item and the running sale total. Button handlers only
 * send event name strings; the display changes only when SetData receives new data. An LJUIDataBag
 * fills name, icon, owned count and unit price, and caches that price in perCost. An
 * LJUIDataSellInfo then shows "sold/total" and the total price computed from the cached price, so
 * bag data needs to arrive before sell data.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
 public  class LJUIPanelSell : LJUIPanel{


 public const string SellBtnClickEvent="SellBtnClickEvent";

 public const string LeftBtnClickEvent="LeftBtnClickEvent";

 public const string  RightBtnClickEvent="RightBtnClickEvent";
 
 public const string AllBtnClickEvnet="AllBtnClickEvnet";
 
 public const string MinBtnClickEvent= "MinBtnClickEvent";


 private LJUILabel nameLabel;
 private LJUILabel numLabel;
 private LJUILabel costLabel;
 private LJUILabel sellCountLabel;

 private LJUIImage iconImage;

 private LJUIButton  leftBtn ;
 private LJUIButton  rightBtn ;

 private LJUILabel totalCostLabel;

 private LJUIButton  sellBtn ;
 private LJUIButton allBtn;

 private LJUIImage sideImage;
 
 private LJUIButton  minBtn ;
 
 private LJUIImage  fragImage;
 
 
 /// <summary>
 /// Unit price of the current item; it stays 1 until bag data has been set.
 /// </summary>
 private int perCost = 1;



 public LJUIPanelSell (int id):base(id) 
{

}


public override void  IntialValues ()
{
	nameLabel =   FindWidget<LJUILabel>("LJUILabelEquipName");
	numLabel =   FindWidget<LJUILabel>("LJUILabelEquipNumber");
	costLabel =	FindWidget<LJUILabel>("LJUILabelSellNumber");
	sellCountLabel =	FindWidget<LJUILabel>("LJUILabelSellSum");
	
	iconImage =   FindWidget<LJUIImage>("LJUIImageEquipIcon");
	
	leftBtn =  	FindWidget<LJUIButton>("LJUIButtonSubtract");
	rightBtn =	FindWidget<LJUIButton>("LJUIButtonAdd");
	
	totalCostLabel =	FindWidget<LJUILabel>("LJUILabelSumNumber");
	
	sellBtn =  	FindWidget<LJUIButton>("LJUIButtonSell");
	allBtn =   FindWidget<LJUIButton>("LJUIButtonAll");
	
	sideImage  = FindWidget<LJUIImage>("LJUIImageEquipSide");
	
	minBtn = FindWidget<LJUIButton>("LJUIButtonAddRight");
	
	fragImage = FindWidget<LJUIImage>("LJUIImageChipIcon1");
	
	leftBtn.AddMsgHandler(LeftBtnClick);
	rightBtn.AddMsgHandler(RightBtnClick);  
	
	sellBtn.AddMsgHandler(SellBtnClick);
	allBtn.AddMsgHandler(AllBtnClick);
	
	minBtn.AddMsgHandler(MinBtnClick);
		
}


private void LeftBtnClick (System.Object  obj)
{
	SendMessage(LeftBtnClickEvent);
}

private void RightBtnClick (System.Object obj)
{

	SendMessage(RightBtnClickEvent);
	
}

private void SellBtnClick (System.Object  obj)
{
	SendMessage(SellBtnClickEvent);
}

private void AllBtnClick (System.Object obj)
{
	
	SendMessage(AllBtnClickEvnet);
}


private void MinBtnClick (System.Object obj)
{
	SendMessage(MinBtnClickEvent);
}

/// <summary>
/// Data of any other type changes nothing, but still returns true when the base accepts it.
/// </summary>
public override bool  SetData(LJUIData data )
{
	if(base.SetData(data))
	{

		if(data is LJUIDataBag)
		{
			UpdateClickItemInfo(((LJUIDataBag)data).curClickItem);
		}
		else  if(data is LJUIDataSellInfo)
		{
			UpdateSellInfo((LJUIDataSellInfo)data);
		}
		
		return true;
	}
	return false;
}

private void UpdateClickItemInfo(ClickItemInfo itemInfo)
{
	LJDtBagItem   bagItem = itemInfo.curClickItem;
	
    
	numLabel.SetText(bagItem.Number.ToString());
	
	
	//获取名字
	string name = string.Empty;
	
	int  cost = bagItem.Number;
	
	// Stored on the ClickItemInfo; UpdateSellInfo reads totalCount through
	// LJUIDataBag.Instance.curClickItem.
	itemInfo.totalCount = cost;
	
	string singleCost = "0";
	
	if(itemInfo.curClickItem.ResType == LJItemTypeEnum.Equip)
	{
		LJDtEquipTab  tab= itemInfo.tab as LJDtEquipTab;
		name = tab.Name;
		
		singleCost = UIUtils.SpliteStr(tab.SellMoneys,'|',1);
		
		
	}
	else
	{
		LJDtPItemTab  tab= itemInfo.tab as LJDtPItemTab;
		name = tab.Name;
		///计算出售价
		
		singleCost = UIUtils.SpliteStr(tab.SellMoneys,'|',1);
	}
	
	nameLabel.SetTextByKeyWord(name,string.Empty,string.Empty);
	numLabel.SetText(cost.ToString());
	costLabel.SetText(singleCost);
	
	// int.Parse throws FormatException when the price text is not an integer, e.g. when it is
	// empty.
	perCost = int.Parse(singleCost);
	
	
	iconImage.SetIcon(bagItem.iconResId);
	
	
	if(bagItem.ResType == LJItemTypeEnum.Frag
		||bagItem.ResType == LJItemTypeEnum.HeroFrag)
	{
		// fragImage is shown for fragment items and hidden for all others.
		fragImage.SetVisible(true);
	}
	else
	{
		fragImage.SetVisible(false);
	}
	
	sideImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(bagItem.ResType,(byte)bagItem.Quality));
}


private void UpdateSellInfo (LJUIDataSellInfo  sellIno)
{
	int sellCount = sellIno.sellCount;
	
	// The total comes from the bag singleton's clicked item, not from the sell data passed in.
	int total = LJUIDataBag.Instance.curClickItem.totalCount;
	
	string  sellStr = string.Format("{0}/{1}",sellCount,total);

	sellCountLabel.SetText(sellStr);
	
	// Example: sellCount 3, total 10 and perCost 50 show "3/10" and a total of 150.
	int totalCost = sellCount * perCost;
	
	totalCostLabel.SetText(totalCost.ToString());
	
}


}
}
