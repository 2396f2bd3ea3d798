/*
 * Shows the results of a multi-run sweep one result tab at a time, then an extra-rewards tab,
 * inside a clipped scroll panel. IntialValues requests item and equipment config data, wires five
 * prebuilt tabs and eight extra-reward slots, and hides them. Each SetData locks the panel and
 * starts a 0.7-second timer that calls AppendOneItem; each call reveals the next tab, builds one
 * more tab through AddItem when there are more than five results, and queues scrolling that
 * OnUpdate plays over seven frames. After the last result the extra tab is filled, the timer is
 * cancelled and, seven frames later, DelayPerFrem unlocks the panel. Item buttons carry
 * "tab|type|slot" in userData, which OnItemBtnClick decodes to open or close the item tips panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// The reveal state lives in fields because it must carry across separate timer callbacks.
	/// </summary>
	public class LJUIPanelWipeOutTenth : LJUIPanel
	{
		/// <summary>
		/// Frame count used both to split each overflow into per-frame scroll steps and to delay
		/// the final unlock, so the unlock waits as many frames as the queued scroll takes.
		/// </summary>
		private const int per = 7;
		/// <summary>
		/// Seconds between revealing successive tabs through the timer set in UpdateWipeTenthPanel.
		/// </summary>
		private const float waitTime = 0.7f;
		/// <summary>
		/// Id of the reveal timer; -1 means none has been started. SetData cancels a previous timer
		/// before restarting, and the no-argument CancelTimer resets this to -1.
		/// </summary>
		private int appTimer = -1;

		private LJUIDataMap dataMap;
		private LJUILabel labelAdded;

		private LJDtPItemCfg itemCfg;
		private LJDtEquipCfg equipCfg;
		
		private Transform scrollPanel;
		private LJUIScrollist scrollList;

		private UIPanel panel;
		private GameObject boxCllider;
		private int tabIndex;
		/// <summary>
		/// Heights added to the running content height: a result tab with one row of drops (up to
		/// four) or two rows (five or more), the extra tab with up to four or more than four
		/// entries, and the visible height of the clipped area beyond which the view scrolls.
		/// </summary>
		private float tabHightOneLine = 228f;
		private float tabHightTwoLine = 330f;
		private float tabHightAddOneLine = 200f;
		private float tabHightAddTwoLine = 310f;
		private float panelHight = 492f;
		/// <summary>
		/// Y position of the first tab; each later tab is placed at this value plus moveOffset.
		/// </summary>
		private float initOneLineY = -5f;
		/// <summary>
		/// Running y offset (zero or negative) for the next tab, lowered by each tab's height and
		/// reset to 0 after the extra tab is placed.
		/// </summary>
		private float moveOffset;
		/// <summary>
		/// Scroll distance still to be played in OnUpdate; it accumulates when several tabs
		/// overflow before earlier scrolling has finished.
		/// </summary>
		private float changedOffset;
		/// <summary>
		/// Per-frame scroll step, the latest overflow divided by per.
		/// </summary>
		private float eachOffset;
		/// <summary>
		/// Content height laid out so far, clamped to panelHight once it overflows so that each
		/// later tab's overflow is measured on its own.
		/// </summary>
		private float nowPanelHight;

		private LJUIImage imgGainAddCoin;
		private LJUIImage imgGainAddExp;
		private LJUILabel labelGainAddGold;
		private LJUILabel labelGainAddExp;

		private DateTime time;
		/// <summary>
		/// Index of the next tab AddItem will create; it starts at 5 because five tabs are prebuilt
		/// and is not reset between SetData calls, so tabs created earlier are reused.
		/// </summary>
		private int CurIndex;
		/// <summary>
		/// Counters for maze point kinds, used to number tab titles; they are set to zero only in
		/// IntialValues.
		/// </summary>
		private int MosterNum;
		private int BossNum;
		private int BoxNum;

		/// <summary>
		/// Eight wrappers for the extra-reward slots; the scene slot numbered i is stored at index
		/// i - 1.
		/// </summary>
		public List<WipeOutGainItem> listWipeTenthGainAdd = new List<WipeOutGainItem>();       
		/// <summary>
		/// One wrapper per result tab, indexed by result position; it grows as AddItem builds tabs
		/// past the first five.
		/// </summary>
		public List<WipeOutGainTab> listWipeTenthGainTab = new List<WipeOutGainTab>();

		public GameObject goAddTab;

		/// <summary>
		/// Bundles the widgets of one reward slot so a tab can fill, show and release them
		/// together.
		/// </summary>
		public class WipeOutGainItem
		{
			public LJUIButton btnAward;

			public LJUILabel labelItemNum;
			public LJUIImage labelItemIcon;
			public LJUIImage labelItemSide;
			public LJUIImage imgFrag;
			public LJUIImage GreenPoint;

			public GameObject objPlunderChip;
			public LJUIImage imgPlunderChip1;
			public LJUIImage imgPlunderChip2;
			public LJUIImage imgPlunderChip3;
			public LJUIImage imgPlunderChip4;
			public LJUIImage imgPlunderChip5;


			/// <summary>
			/// Called by AppendOneItem with the value parsed from the Params of type-34 items.
			/// </summary>
			public void SetPlunderChip(int nPos)
			{
			}

			/// <summary>
			/// The icon, frame, chip and green-marker widgets are destroyed; the button, count
			/// label, fragment icon and chip container are only dereferenced.
			/// </summary>
			public void Release()
			{
				btnAward = null;

				if(labelItemIcon!=null){
					labelItemIcon.Destroy();
					labelItemIcon = null;
				}

				labelItemNum = null;
				
				if(labelItemSide!=null){
					labelItemSide.Destroy();
					labelItemSide = null;
				}
				
				imgFrag = null;

				if(imgPlunderChip1!=null){
					imgPlunderChip1.Destroy();
					imgPlunderChip1 = null;
				}
				
				if(imgPlunderChip2!=null){
					imgPlunderChip2.Destroy();
					imgPlunderChip2 = null;
				}
				if(imgPlunderChip3!=null){
					imgPlunderChip3.Destroy();
					imgPlunderChip3 = null;
				}
				
				if(imgPlunderChip4!=null){
					imgPlunderChip4.Destroy();
					imgPlunderChip4 = null;
				}
				
				if(imgPlunderChip5!=null){
					imgPlunderChip5.Destroy();
					imgPlunderChip5 = null;
				}
				objPlunderChip = null;
				
				if(GreenPoint!=null){
					GreenPoint.Destroy();
					GreenPoint = null;
				}
			}
		}

		/// <summary>
		/// Widgets of one result tab: title, experience and gold labels, a no-reward label, and a
		/// top and a bottom row of four reward slots each.
		/// </summary>
		public class WipeOutGainTab
		{
			public GameObject goTab;

		    public GameObject goAwardTop;

		    public GameObject goAwardBottom;

		    public LJUILabel labelGainExp;

		    public LJUILabel labelGainGold;

		    public LJUILabel labelNoAward;

            public LJUILabel labelTitle;

		    public LJUIImage imgGainCoin;

			public List<WipeOutGainItem> listAwardTop = new List<WipeOutGainItem>();
			public List<WipeOutGainItem> listAwardBottom = new List<WipeOutGainItem>();

			/// <summary>
			/// Releases every slot in both rows and then drops the lists, so the tab cannot be
			/// filled again afterwards.
			/// </summary>
			public void Release()
			{
				if(listAwardTop!=null)
				{
					for(int i=0;i<listAwardTop.Count;i++)
					{
						listAwardTop[i].Release();
						listAwardTop[i] = null;
					}
					listAwardTop = null;
				}
				
				if(listAwardBottom!=null)
				{
					for(int i=0;i<listAwardBottom.Count;i++)
					{
						listAwardBottom[i].Release();
						listAwardBottom[i] = null;
					}
					listAwardBottom = null;
				}

				goTab = null;
				goAwardTop = null;
				goAwardBottom = null;
				labelGainExp = null;
				labelGainGold = null;
				labelNoAward = null;
                labelTitle = null;
				imgGainCoin = null;
			}
		}

        public LJUIPanelWipeOutTenth(int id) : base(id)
		{

		}

		#region LJUIPanel Interface
		/// <summary>
		/// Both config queries share OnDataQuery as their callback. AppendOneItem later calls
		/// GetTab on both configs without a null check, so both must have arrived before a tab with
		/// drops is revealed.
		/// </summary>
		public override void IntialValues()
		{
			dataMap = LJUIDataMap.Instance;

			LJGame.Instance.SendMessage(this, MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgItem
				, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[] { new LJData.QPAll() }));
			
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment
				, new DataQueryHandler(this.OnDataQuery), new LJDtQueryParam[] { new LJData.QPAll() }));
			
			scrollPanel = FindChild("ScrollPanel");
			// The collider is active from the start; DelayPerFrem turns it off when a reveal
			// finishes and SetData turns it back on.
			boxCllider = FindChild("LJUIBoxCollider").gameObject;
			boxCllider.SetActive(true);

			scrollList = FindWidget<LJUIScrollist>("ScrollPanel");
			// Creates the five starting tab objects in the scroll list; tabs beyond these come
			// from AddItem.
			scrollList.CreateItems(5, "LJUIGain");
			panel = scrollPanel.gameObject.GetComponent<UIPanel>();

			// Saved so hideWidget can return the scroll view to its starting position and clip.
			dataMap.scrollPanelLocation = scrollPanel.localPosition;
			dataMap.panelClipOffset = panel.clipOffset;
			CurIndex = 5;

            // The loop variable shadows the tabIndex field, so the field is left untouched here.
            for (int tabIndex = 0; tabIndex < 5; tabIndex++)
			{
				WipeOutGainTab one = new WipeOutGainTab();
				one.goTab = FindChild("LJUIGain" + tabIndex).gameObject;
                one.goAwardBottom = FindChild("LJUIAwardBottom1", one.goTab.transform).gameObject;
                one.goAwardTop = FindChild("LJUIAwardTop1", one.goTab.transform).gameObject;
				// Each tab's original local position is kept; AppendOneItem reuses its x and z and
				// sets its own y.
				dataMap.positions.Add(one.goTab.transform.localPosition);
                one.labelGainExp = FindWidget<LJUILabel>("LJUILabelExp1", one.goTab.transform);
                one.labelGainGold = FindWidget<LJUILabel>("LJUILabelGold1", one.goTab.transform);
                one.imgGainCoin = FindWidget<LJUIImage>("LJUIImageCoin1", one.goTab.transform);
                one.labelNoAward = FindWidget<LJUILabel>("LJUILabelNoAward1", one.goTab.transform);
                one.labelTitle = FindWidget<LJUILabel>("LJUILabelWipeOut1", one.goTab.transform);
                // The title shows the one-based run number, e.g. tab 0 reads as run 1.
                one.labelTitle.SetTextByKeyWord("WipeOutGainTimes", (tabIndex+1).ToString());
                for (int i = 1; i <= 4; i++)
				{
					WipeOutGainItem gainTop = new WipeOutGainItem();
					gainTop.btnAward = FindWidget<LJUIButton>("1LJUIButtonAwardTop" + i, one.goTab.transform);
					gainTop.labelItemIcon = FindWidget<LJUIImage>("1LJUIImageTopIcon" + i, one.goTab.transform);
					gainTop.labelItemNum = FindWidget<LJUILabel>("1LJUILabelTopSum" + i, one.goTab.transform);
					gainTop.labelItemSide = FindWidget<LJUIImage>("1LJUIImageTopSide" + i, one.goTab.transform);
					gainTop.imgFrag = FindWidget<LJUIImage>("LJUIImageTopChipIcon" + i, one.goTab.transform);
					// The green marker is looked up under the icon's parent, not under the tab.
					gainTop.GreenPoint = FindWidget<LJUIImage>("1LJUIImageGreen" + i, gainTop.labelItemIcon.cachedTransform.parent);

					gainTop.btnAward.AddMsgHandler(OnItemBtnClick);
					gainTop.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
					// userData is "tab|type|slot" with a one-based slot, e.g. tab 2, awardTop,
					// slot 3 for the third top slot of tab 2; OnItemBtnClick splits it on '|' and
					// compares the type with the enum name.
					gainTop.btnAward.userData = tabIndex + "|" + LJUIDataMap.BtnType.awardTop + "|" + i;
					one.listAwardTop.Add(gainTop);

					WipeOutGainItem gainBottom = new WipeOutGainItem();
					gainBottom.btnAward = FindWidget<LJUIButton>("1LJUIButtonAwardBottom" + i, one.goTab.transform);
					gainBottom.labelItemIcon = FindWidget<LJUIImage>("1LJUIImageBottomIcon" + i, one.goTab.transform);
					gainBottom.labelItemNum = FindWidget<LJUILabel>("1LJUILabelBottomSum" + i, one.goTab.transform);
					gainBottom.labelItemSide = FindWidget<LJUIImage>("1LJUIImageBottomSide" + i, one.goTab.transform);
					gainBottom.GreenPoint = FindWidget<LJUIImage>("1LJUIImageGreen" + i, gainBottom.labelItemIcon.cachedTransform.parent);
					gainBottom.imgFrag = FindWidget<LJUIImage>("LJUIImageBottomChipIcon" + i, one.goTab.transform);
					gainBottom.btnAward.AddMsgHandler(OnItemBtnClick);
					gainBottom.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
					gainBottom.btnAward.userData = tabIndex + "|" + LJUIDataMap.BtnType.awardBottom + "|" + i;
					one.listAwardBottom.Add(gainBottom);				
				}
				listWipeTenthGainTab.Add(one);
			}
			
			goAddTab = FindChild("LJUIGainAdd").gameObject;
			// The extra tab's position is appended right after the five tab positions.
			dataMap.positions.Add(goAddTab.transform.localPosition);

			labelAdded = FindWidget<LJUILabel>("LJUILabelAdded");
			imgGainAddCoin = FindWidget<LJUIImage>("LJUIImageCoin1", goAddTab.transform);
			imgGainAddExp = FindWidget<LJUIImage>("LJUIImageExp1", goAddTab.transform);
			labelGainAddGold = FindWidget<LJUILabel>("LJUILabelGold1", goAddTab.transform);
			labelGainAddExp = FindWidget<LJUILabel>("LJUILabelExp1", goAddTab.transform);
			
			for (int i = 1; i <= 8; i++)
			{
				WipeOutGainItem gain = new WipeOutGainItem();
				gain.btnAward = FindWidget<LJUIButton>("LJUIButtonAdded" + i);
				gain.labelItemIcon = FindWidget<LJUIImage>("LJUIImageAddedIcon" + i);
				gain.labelItemNum = FindWidget<LJUILabel>("LJUILabelAddedSum" + i);
				gain.labelItemSide = FindWidget<LJUIImage>("LJUIImageAddedSide" + i);
				gain.imgFrag = FindWidget<LJUIImage>("LJUIImageAddedChipIcon" + i);
				gain.GreenPoint = FindWidget<LJUIImage>("LJUIImageGreenAdd" + i);

				gain.btnAward.AddMsgHandler(OnItemBtnClick);
				gain.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
				// Extra slots always carry tab 0, because the click handler reads them from
				// addItems and ignores the tab part.
				gain.btnAward.userData = 0 + "|" + LJUIDataMap.BtnType.awardAdd + "|" + i;
				listWipeTenthGainAdd.Add(gain);
			}

			// Hides every tab and slot until SetData starts a reveal.
			hideWidget();
            MosterNum = 0;
            BossNum = 0;
            BoxNum = 0;
		}

		/// <summary>
		/// Stores whichever of the two configs arrived; any other data type is ignored.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if(data is LJDtPItemCfg)
			{
				itemCfg = data as LJDtPItemCfg;
			}
			else if(data is LJDtEquipCfg)
			{
				equipCfg = data as LJDtEquipCfg;
			}
		}

		public override bool Show(Message.LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
				return false;

			return true;
		}

		/// <summary>
		/// After this, hideWidget returns early because scrollPanel and panel are null.
		/// </summary>
		public override void Destroy()
		{
			dataMap = null;
			itemCfg = null;
			equipCfg = null;
			
			scrollPanel = null;
			scrollList = null;

			panel = null;
			boxCllider = null;

			if(listWipeTenthGainAdd!=null){
				for(int i=0;i<listWipeTenthGainAdd.Count;i++){
					listWipeTenthGainAdd[i].Release();
					listWipeTenthGainAdd[i] = null;
				}
				listWipeTenthGainAdd = null;
			}

			goAddTab = null;

			if(listWipeTenthGainTab!=null){
				for(int i=0;i<listWipeTenthGainTab.Count;i++){
					listWipeTenthGainTab[i].Release();
					listWipeTenthGainTab[i] = null;
				}
				listWipeTenthGainTab = null;
			}
			
			base.Destroy();
		}

		/// <summary>
		/// Only map data starts a reveal: a running reveal timer is cancelled, the panel is locked
		/// (canHide false, so clicks are ignored, and the box collider on) and the tabs are
		/// revealed again from the first result.
		/// </summary>
		public override bool SetData(LJUIData data)
		{
			if (base.SetData(data) && (data is LJUIDataMap))
			{
				if(appTimer!=-1){
					CancelTimer(appTimer);
				}
				
				dataMap.canHide = false;
				boxCllider.SetActive(true);
                UpdateWipeTenthPanel();
				return true;
			}

			return false;
		}

		#endregion

		#region UI2DSprite Interface

		/// <summary>
		/// Starts the reveal. The first tab appears at once and the rest follow on the 0.7-second
		/// timer.
		/// </summary>
		private void UpdateWipeTenthPanel()
		{
			// Restarts at the first result; AppendOneItem advances this after each tab it reveals.
			tabIndex = 0;
			// With no results there is nothing to reveal, so the panel is unlocked at once.
			if (dataMap.sweepResults == null || dataMap.sweepResults.Count == 0)
			{
				DelayPerFrem();
				return;
			}
			
			// Reveals tab 0 at once instead of waiting for the first timer tick.
			AppendOneItem(null);

			appTimer = SetTimer(waitTime, this.AppendOneItem);
		}
    /// <summary>
    /// Cancels the reveal timer and records that none is pending.
    /// </summary>
    private void CancelTimer(){
      CancelTimer(appTimer);
      appTimer = -1;
    }

		/// <summary>
		/// Builds the tab at CurIndex, hidden, when a result exists for it. It is called once per
		/// revealed tab; e.g. with 7 results, revealing tab 0 builds tab 5, revealing tab 1 builds
		/// tab 6, and later calls do nothing.
		/// </summary>
		private void AddItem()
		{
			if (CurIndex < dataMap.sweepResults.Count)
			{
				// The new tab is then looked up by the name "LJUIGain" + CurIndex, the same naming
				// as the prebuilt tabs.
				scrollList.AddItems(1, "LJUIGain",CurIndex);
				WipeOutGainTab one = new WipeOutGainTab();
				one.goTab = FindChild("LJUIGain" + CurIndex).gameObject;
				one.goAwardBottom = FindChild("LJUIAwardBottom1", one.goTab.transform).gameObject;
				one.goAwardTop = FindChild("LJUIAwardTop1", one.goTab.transform).gameObject;
				dataMap.positions.Add(one.goTab.transform.localPosition);
				one.labelGainExp = FindWidget<LJUILabel>("LJUILabelExp1", one.goTab.transform);
				one.labelGainGold = FindWidget<LJUILabel>("LJUILabelGold1", one.goTab.transform);
				one.imgGainCoin = FindWidget<LJUIImage>("LJUIImageCoin1", one.goTab.transform);
				one.labelNoAward = FindWidget<LJUILabel>("LJUILabelNoAward1", one.goTab.transform);
                    one.labelTitle = FindWidget<LJUILabel>("LJUILabelWipeOut1", one.goTab.transform);
                    one.labelTitle.SetTextByKeyWord("WipeOutGainTimes", (CurIndex + 1).ToString());
				for (int i = 1; i <= 4; i++)
				{
					WipeOutGainItem gainTop = new WipeOutGainItem();
					gainTop.btnAward = FindWidget<LJUIButton>("1LJUIButtonAwardTop" + i, one.goTab.transform);
					gainTop.labelItemIcon = FindWidget<LJUIImage>("1LJUIImageTopIcon" + i, one.goTab.transform);
					gainTop.labelItemNum = FindWidget<LJUILabel>("1LJUILabelTopSum" + i, one.goTab.transform);
					gainTop.labelItemSide = FindWidget<LJUIImage>("1LJUIImageTopSide" + i, one.goTab.transform);
					gainTop.imgFrag = FindWidget<LJUIImage>("LJUIImageTopChipIcon" + i, one.goTab.transform);
					gainTop.GreenPoint = FindWidget<LJUIImage>("1LJUIImageGreen" + i, gainTop.labelItemIcon.cachedTransform.parent);
					

					gainTop.btnAward.AddMsgHandler(OnItemBtnClick);
					gainTop.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
					gainTop.btnAward.userData = CurIndex + "|" + LJUIDataMap.BtnType.awardTop + "|" + i;
					one.listAwardTop.Add(gainTop);

					WipeOutGainItem gainBottom = new WipeOutGainItem();
					gainBottom.btnAward = FindWidget<LJUIButton>("1LJUIButtonAwardBottom" + i, one.goTab.transform);
					gainBottom.labelItemIcon = FindWidget<LJUIImage>("1LJUIImageBottomIcon" + i, one.goTab.transform);
					gainBottom.labelItemNum = FindWidget<LJUILabel>("1LJUILabelBottomSum" + i, one.goTab.transform);
					gainBottom.labelItemSide = FindWidget<LJUIImage>("1LJUIImageBottomSide" + i, one.goTab.transform);
					gainBottom.GreenPoint = FindWidget<LJUIImage>("1LJUIImageGreen" + i, gainBottom.labelItemIcon.cachedTransform.parent);
					gainBottom.imgFrag = FindWidget<LJUIImage>("LJUIImageBottomChipIcon" + i, one.goTab.transform);
					gainBottom.btnAward.AddMsgHandler(OnItemBtnClick);
					gainBottom.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
					gainBottom.btnAward.userData = CurIndex + "|" + LJUIDataMap.BtnType.awardBottom + "|" + i;
					one.listAwardBottom.Add(gainBottom);
				}

				// New tabs start with every slot, both rows and the tab itself hidden, matching
				// the state hideWidget leaves the prebuilt tabs in.
				for (int i = 0; i <= 3; i++)
				{
					one.listAwardTop[i].btnAward.Visible = false;
					one.listAwardBottom[i].btnAward.Visible = false;
				}
				one.goAwardTop.SetActive(false);

				one.goAwardBottom.SetActive(false);
				one.goTab.gameObject.SetActive(false);
				
				listWipeTenthGainTab.Add(one);

				CurIndex++;
			}
		}
		/// <summary>
		/// Timer callback that reveals and lays out the tab at tabIndex; once tabIndex reaches the
		/// result count, it fills the extra tab, stops the timer and schedules the unlock. The
		/// argument is not used.
		/// </summary>
		private void AppendOneItem(object obj)
		{
			if (tabIndex < dataMap.sweepResults.Count)
			{
				// Prepares a later tab before this one is shown; the tab at tabIndex already
				// exists because CurIndex stays ahead of it.
				AddItem();
				listWipeTenthGainTab[tabIndex].goTab.SetActive(true);
				if (dataMap.sweepResults == null || dataMap.sweepResults[tabIndex].DrownItems == null || dataMap.sweepResults[tabIndex].DrownItems.Count == 0)
				{
					//没有装备
					listWipeTenthGainTab[tabIndex].labelNoAward.SetVisible(true);
					listWipeTenthGainTab[tabIndex].goAwardTop.SetActive(false);
					// Experience and gold get a leading plus, e.g. 120 is shown as "+120".
					listWipeTenthGainTab[tabIndex].labelGainExp.SetText(("+" + dataMap.sweepResults[tabIndex].CharExp));
					listWipeTenthGainTab[tabIndex].labelGainGold.SetText(("+" + dataMap.sweepResults[tabIndex].Gold));
				}
				else
				{
                    LJSweepResult sweepResult = dataMap.sweepResults[tabIndex];

					listWipeTenthGainTab[tabIndex].labelNoAward.SetVisible(false);
					listWipeTenthGainTab[tabIndex].goAwardTop.SetActive(true);
					listWipeTenthGainTab[tabIndex].labelGainExp.SetText(("+" + dataMap.sweepResults[tabIndex].CharExp));
					listWipeTenthGainTab[tabIndex].labelGainGold.SetText(("+" + dataMap.sweepResults[tabIndex].Gold));
					// In maze mode the gold icon and the extra-tab caption change, and the title
					// may be replaced by a numbered box, monster or boss label.
					if (LJUIDataMap.Instance.MazeWipeOut)
					{
						listWipeTenthGainTab[tabIndex].imgGainCoin.SetSpriteByName("UINewIconRuinMoney");
						labelAdded.SetTextByKeyWord("MazeSuccessReward");

					    LJDtMysticCastleCfg MysticCastleCfg = LJUIUtils.Instance.GetMysticCastleCfg();
					    LJDtMysticCastleTab mysticCastleTab = MysticCastleCfg.GetTab(LJUIDataMaze.Instance.selectMazeIndex) as LJDtMysticCastleTab;
                        if(mysticCastleTab != null && mysticCastleTab.ExtraInfo != null)
                        {
					        // Entries with at least two values are read as point id and kind. The
					        // first entry matching this result's MazePointID decides the title:
					        // kind 1, 2 or 3 adds one to the box, monster or boss counter, e.g.
					        // the second matching monster point is titled MazeMoster with 2.
					        foreach (List<int> pointExtraInfo in mysticCastleTab.ExtraInfo)
					        {
						        if(pointExtraInfo.Count > 1)
						        {
							        if(pointExtraInfo[0] == dataMap.sweepResults[tabIndex].MazePointID)
							        {
								        string temp = string.Empty;
								        if(pointExtraInfo[1] == 1)
								        {
									        BoxNum++;
									        temp = "MazeBox";
									        listWipeTenthGainTab[tabIndex].labelTitle.SetTextByKeyWord(temp, BoxNum.ToString());
								        }
								        else if(pointExtraInfo[1] == 2)
								        {
									        MosterNum++;
									        temp = "MazeMoster";
									        listWipeTenthGainTab[tabIndex].labelTitle.SetTextByKeyWord(temp, MosterNum.ToString());
								        }
								        else if(pointExtraInfo[1] == 3)
								        {
									        BossNum++;
									        temp = "MazeBoss";
									        listWipeTenthGainTab[tabIndex].labelTitle.SetTextByKeyWord(temp, BossNum.ToString());
								        }

								        break;
							        }
						        }
					        }
                        }
					}
					else
					{
                        listWipeTenthGainTab[tabIndex].imgGainCoin.SetSpriteByName("UINewIconMoney");
						labelAdded.SetTextByKeyWord("WipeOutExtraGain");
					}

					// itemIndex is the drop's position in DrownItems and advances even for drops
					// without config, so slot k always shows DrownItems[k], as OnItemBtnClick
					// assumes.
					int itemIndex = 0;
					foreach (var one in sweepResult.DrownItems)
					{
						int configId = one.ConfigId;
						int iconId = 0;
						int quality = 0;
						LJItemTypeEnum type = LJItemTypeEnum.None;

						// An item config entry overrides an equipment entry with the same id,
						// because it is read second.
						LJDtEquipTab equip = equipCfg.GetTab(configId) as LJDtEquipTab;
						if (null != equip)
						{
							iconId = equip.IconResId;
							quality = equip.Quality;
							type = LJItemTypeEnum.Equip;
						}

						LJDtPItemTab item = itemCfg.GetTab(configId) as LJDtPItemTab;
						if (null != item)
						{
							iconId = item.IconResId;
							quality = item.Quality;
							type = (LJItemTypeEnum)item.Type;
						}

						if (null == equip && null == item)  // 没 Icon，不显示
						{
							itemIndex++;
							continue;
						}

						// Drops 0 to 3 fill the top row and drops 4 to 7 the bottom row; e.g. drop
						// 5 goes to bottom slot 1.
						if(itemIndex<4)
						{
							// The green marker is shown only for equipment for which
							// getCanEquipEquipment returns at least one hero.
							listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].GreenPoint.Visible = false;
                            if (type == LJItemTypeEnum.Equip)
							{
								List<LJDtHero> canEquipHeros = LJUIDataHeroList.Instance.getCanEquipEquipment(equip.Id,false);
								if (canEquipHeros != null && canEquipHeros.Count > 0)
                                {
                                    listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].GreenPoint.Visible = true;
								}
							}
                            listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].labelItemIcon.SetIcon(iconId);
                            string templeBackground = LJUIUtils.Instance.GetItemBIconByQuality(type, (byte)quality);
							listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].labelItemSide.SetSpriteByName(templeBackground);
							listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].labelItemNum.SetText(one.Num.ToString());
							listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].btnAward.Visible = true;
							// The fragment badge marks item fragments and hero fragments.
							listWipeTenthGainTab[tabIndex].listAwardTop[itemIndex].imgFrag.Visible = type == LJItemTypeEnum.Frag 
								|| type == LJItemTypeEnum.HeroFrag;
						}
						else
						{
							listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].GreenPoint.Visible = false;
                            if (type == LJItemTypeEnum.Equip)
                            {
								List<LJDtHero> canEquipHeros = LJUIDataHeroList.Instance.getCanEquipEquipment(equip.Id,false);
								if (canEquipHeros != null && canEquipHeros.Count > 0)
                                {
                                    listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].GreenPoint.Visible = true;
                                }
                            }
                            // Filling any bottom slot turns the bottom row on.
                            listWipeTenthGainTab[tabIndex].goAwardBottom.SetActive(true);
                            listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].labelItemIcon.SetIcon(iconId);
                            string templeBackground = LJUIUtils.Instance.GetItemBIconByQuality(type, (byte)quality);
							listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].labelItemSide.SetSpriteByName(templeBackground);
							listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].labelItemNum.SetText(one.Num.ToString());
							listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].btnAward.Visible = true;
							listWipeTenthGainTab[tabIndex].listAwardBottom[itemIndex - 4].imgFrag.Visible = type == LJItemTypeEnum.Frag 
								|| type == LJItemTypeEnum.HeroFrag;
						}
						itemIndex++;
					}
				}

				// This tab's height is 330 for more than four drops (two rows) and 228 otherwise;
				// the row that is shown is laid out again.
				float thisTabOffset = 0;
				if (dataMap.sweepResults[tabIndex].DrownItems != null && dataMap.sweepResults[tabIndex].DrownItems.Count > 4)
				{
					thisTabOffset = tabHightTwoLine;
					listWipeTenthGainTab[tabIndex].goAwardBottom.SetActive(true);
					UIUtils.LayoutChild(listWipeTenthGainTab[tabIndex].goAwardBottom.transform, true);

				}
				else
				{
					thisTabOffset = tabHightOneLine;
					listWipeTenthGainTab[tabIndex].goAwardBottom.SetActive(false);
					if (dataMap.sweepResults[tabIndex].DrownItems != null && dataMap.sweepResults[tabIndex].DrownItems.Count != 0)
					{
						UIUtils.LayoutChild(listWipeTenthGainTab[tabIndex].goAwardTop.transform, true);
					}
				}
				// Places the tab below the earlier ones and lowers moveOffset for the next.
				// Example: a one-row tab followed by a two-row tab sit at y -5 and -233, leaving
				// moveOffset at -558.
				nowPanelHight = nowPanelHight + thisTabOffset;
				listWipeTenthGainTab[tabIndex].goTab.transform.localPosition = new Vector3(dataMap.positions[tabIndex].x, initOneLineY + moveOffset, dataMap.positions[tabIndex].z);
				moveOffset = moveOffset - thisTabOffset;

				// When content passes the 492 viewport, the excess is queued for OnUpdate in seven
				// steps. Example: 228 + 330 = 558 gives an excess of 66 and steps of about 9.43,
				// and nowPanelHight is clamped to 492 so the next tab adds only its own height.
				if (nowPanelHight > panelHight)
				{
					float temp = nowPanelHight - panelHight;
					eachOffset = temp / per;
					changedOffset = changedOffset + temp;
					nowPanelHight = panelHight;
				}
			}
			else
			{
				// After the last result: with no extra items the extra tab stays hidden and the
				// layout offsets are reset for the next reveal.
				if (dataMap.addItems == null || dataMap.addItems.Count == 0)
				{
					goAddTab.gameObject.SetActive(false);
					nowPanelHight = moveOffset = 0;
				}
				else
				{
					// Maze mode shows coin and experience totals in the extra tab, at +0 until a
					// matching entry sets them; otherwise those widgets are hidden.
					if (LJUIDataMap.Instance.MazeWipeOut)
					{
						imgGainAddCoin.Visible = true;
						imgGainAddExp.Visible = true;
						labelGainAddGold.Visible = true;
						labelGainAddExp.Visible = true;
						labelGainAddGold.SetText("+0");
						labelGainAddExp.SetText("+0");
						imgGainAddCoin.SetSpriteByName("UINewIconRuinMoney");
					}
					else
					{
						imgGainAddCoin.Visible = false;
						imgGainAddExp.Visible = false;
						labelGainAddGold.Visible = false;
						labelGainAddExp.Visible = false;
					}

					int index = 0;

					foreach (var one in dataMap.addItems)
					{
						// Coin and experience entries only update their labels but still advance
						// index; the click handler maps slot i back to addItems[i - 1].
						if (one.TypeEnum == LJDropDownEnum.MysticCastleCoin)
						{
							labelGainAddGold.SetText("+" + one.Num);
							index++;
						}
						else if (one.TypeEnum == LJDropDownEnum.CharExp)
						{
							labelGainAddExp.SetText("+" + one.Num);
							index++;
						}
						else
						{
							int configId = one.ConfigId;
							int iconId = 0;
							int quality = 0;
							LJItemTypeEnum type = LJItemTypeEnum.None;
							int extraOffset = 0;
							LJDtEquipTab equip = equipCfg.GetTab(configId) as LJDtEquipTab;
							if (null != equip)
							{
								iconId = equip.IconResId;
								quality = equip.Quality;
                                type = LJItemTypeEnum.Equip;
							}

							LJDtPItemTab item = itemCfg.GetTab(configId) as LJDtPItemTab;
							if (null != item)
							{
								iconId = item.IconResId;
								quality = item.Quality;
								type = (LJItemTypeEnum)item.Type;
								// For items of Type 34, a non-empty Params string is parsed with
								// int.Parse, which throws on non-numeric text, and the value is
								// passed to SetPlunderChip.
								if (item.Type == 34)
								{
									if (!string.IsNullOrEmpty(item.Params))
									{
										extraOffset = int.Parse(item.Params);
									}
								}   
							}

							if (null == equip && null == item)  // 没 Icon，不显示
							{
								continue;
							}

							// Only the eight slots are filled; any further entries are not shown.
							if (index < listWipeTenthGainAdd.Count)
							{
								listWipeTenthGainAdd[index].GreenPoint.Visible = false;
                                if (type == LJItemTypeEnum.Equip)
								{
									List<LJDtHero> canEquipHeros = LJUIDataHeroList.Instance.getCanEquipEquipment(equip.Id,false);
									if (canEquipHeros != null && canEquipHeros.Count > 0)
                                    {
										listWipeTenthGainAdd[index].GreenPoint.Visible = true;
									}
								}
								listWipeTenthGainAdd[index].labelItemIcon.SetIcon(iconId);
								string templeBackground = LJUIUtils.Instance.GetItemBIconByQuality(type, (byte)quality);
								listWipeTenthGainAdd[index].labelItemSide.SetSpriteByName(templeBackground);
								listWipeTenthGainAdd[index].labelItemNum.SetText(one.Num.ToString());
								listWipeTenthGainAdd[index].btnAward.Visible = true;
								listWipeTenthGainAdd[index].imgFrag.Visible = type == LJItemTypeEnum.Frag 
									|| type == LJItemTypeEnum.HeroFrag;
								listWipeTenthGainAdd[index].SetPlunderChip(extraOffset);
								index++;
							}
						}
					}
					goAddTab.gameObject.SetActive(true);
                    // The extra tab takes x and z from the stored position at tabIndex, which now
                    // equals the result count, and sits just below the last result tab.
                    goAddTab.transform.localPosition = new Vector3(dataMap.positions[tabIndex].x, initOneLineY + moveOffset, dataMap.positions[tabIndex].z);

					// The extra tab's height counts all addItems, coin and experience entries
					// included: 310 for more than four, otherwise 200.
					if (dataMap.addItems.Count > 4)
					{
						nowPanelHight += tabHightAddTwoLine;

					}
					else
					{
						nowPanelHight += tabHightAddOneLine;
					}
					if (nowPanelHight > panelHight)
					{
						float temp = nowPanelHight - panelHight;
						eachOffset = temp / per;
						changedOffset = changedOffset + temp;
					}
                    // Resets the layout for the next SetData; changedOffset is kept, so queued
                    // scrolling still plays.
                    nowPanelHight = moveOffset = 0;
				}
			    // Stops the reveal timer and unlocks after seven frames, matching the seven scroll
			    // steps. Returning here leaves tabIndex at the result count.
			    CancelTimer();
				LJBhvDelaySystem.Instance.DelayFrame(DelayPerFrem, per);

				return;
			}
			tabIndex++;
		}

		/// <summary>
		/// Unlocks the panel: item clicks are handled again and the box collider is turned off.
		/// </summary>
		void DelayPerFrem()
		{
			dataMap.canHide = true;
			boxCllider.SetActive(false);
		}

		/// <summary>
		/// Plays queued scrolling one step per frame, moving the panel up by eachOffset and its
		/// clip offset down by the same amount until changedOffset is used up.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();

			if (changedOffset > 0)
			{
				scrollPanel.localPosition = new Vector3(scrollPanel.localPosition.x, scrollPanel.localPosition.y + eachOffset, scrollPanel.localPosition.z);
				panel.clipOffset = new Vector2(panel.clipOffset.x, panel.clipOffset.y - eachOffset);
				changedOffset = changedOffset - eachOffset;
			}
		}

		/// <summary>
		/// Returns the view to its saved start, drops any queued scrolling and hides every tab,
		/// slot and the extra tab; it does nothing once Destroy has cleared the panel references.
		/// </summary>
		void hideWidget()
		{
			if (scrollPanel == null || panel == null)
			{
				return;
			}
			scrollPanel.localPosition = dataMap.scrollPanelLocation;
			panel.clipOffset = dataMap.panelClipOffset;
			changedOffset = 0;

			for(int i = 0; i < listWipeTenthGainTab.Count; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					listWipeTenthGainTab[i].listAwardTop[j].btnAward.Visible = false;
					listWipeTenthGainTab[i].listAwardBottom[j].btnAward.Visible = false;

				}
				listWipeTenthGainTab[i].goAwardTop.SetActive(false);
				listWipeTenthGainTab[i].goAwardBottom.SetActive(false);
				listWipeTenthGainTab[i].goTab.gameObject.SetActive(false);
			}

			for (int i = 0; i < 8; i++)
			{
				listWipeTenthGainAdd[i].btnAward.Visible = false;
			}
			goAddTab.gameObject.SetActive(false);
			scrollList.ResetPosition();
		}

		/// <summary>
		/// Lets other code reset the view through hideWidget.
		/// </summary>
		public void HidePanel()
		{
			hideWidget();
		}

		/// <summary>
		/// Clicks are ignored while a reveal is running. With no tips shown, it decodes userData
		/// into the clicked entry's config id and opens the tips panel at the button; with tips
		/// already shown, any click only closes them.
		/// </summary>
		void OnItemBtnClick(object obj)
		{
			if (!dataMap.canHide)
			{
				return;
			}
			LJUIButton btn = (LJUIButton)obj;
			if (!LJUIDataSign.Instance.TipsShow)
			{
				string strTemp = btn.userData as string;
				if (strTemp.Length == 0 )
				{
					return;
				}
				string[] arrData = strTemp.Split('|');
				int tab = int.Parse(arrData[0]);
				string strBtntype = arrData[1];
				// Slots are one-based in userData; e.g. "1|awardBottom|2" gives index 1 and reads
				// DrownItems[5] of result 1.
				int index = int.Parse(arrData[2]) - 1;
				if (strBtntype.Equals(LJUIDataMap.BtnType.awardTop.ToString()))
				{
					LJUIDataSign.Instance.itemKey = dataMap.sweepResults[tab].DrownItems[index].ConfigId.ToString();
				}
				else if (strBtntype.Equals(LJUIDataMap.BtnType.awardBottom.ToString()))
				{
					LJUIDataSign.Instance.itemKey = dataMap.sweepResults[tab].DrownItems[index + 4].ConfigId.ToString();
				}
				else if (strBtntype.Equals(LJUIDataMap.BtnType.awardAdd.ToString()))
				{
					LJUIDataSign.Instance.itemKey = dataMap.addItems[index].ConfigId.ToString();
				}
				time = LJTime.ServerTime;
				LJUIDataSign.Instance.TipsShow = true;
				LJUIDataSign.Instance.TipsPosition = btn.cachedTransform.position;
				// The tips panel is given the button's world position, its widget bounds size and
				// its screen position.
				LJUIDataSign.Instance.IconSize = NGUIMath.CalculateRelativeWidgetBounds(btn.cachedTransform).size;
				LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform, LJUIDataSign.Instance.TipsPosition, false);

				LJUIDataMap.Instance.showTips = tipsType.FightTips;
				LJUIDataSign.Instance.ShowCanEquipHeros = true;
				LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISignTips);
			}
			else
			{
				LJUIDataSign.Instance.TipsShow = false;
				LJGame.Instance.SendMessage(this, MsgTarget.UI, new Message.LJMsgUIHide(LJUIGlobal.IdUISignTips));
			}
		}

		#endregion
	}
}
