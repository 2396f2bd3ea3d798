/*
 * Displays the rewards of one sweep: experience, gold, drop items in a top and a bottom group of
 * four slots each, and up to four extra items, revealed in timed steps. IntialValues asks for the
 * item and equipment config tables, which arrive in OnDataQuery, and binds twelve slot widgets.
 * SetData hands the map data to UpdateWipeOncePanel, which hides every slot, fills those whose
 * config id resolves in either table and starts the timer that runs AppendOneItem's reveal steps.
 * Both tables must have arrived before filling, since lookups call equipCfg and itemCfg directly.
 * Each slot button carries an "id|type|number" string that OnItemBtnClick parses on a hold to open
 * tips for the matching item, and OnUpdate closes those tips 0.3 seconds after the latest hold.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelWipeOutOnce : LJUIPanel
    {
        /// <summary>
        /// Groups the experience and gold labels, the no-award label and the widgets of the top and
        /// bottom drop-item groups.
        /// </summary>
        public class WipeOutGainTab
        {
            public GameObject goTab;
            public GameObject goAwardTop;
            public GameObject goAwardBottom;
            public LJUILabel labelGainExp;
            public LJUILabel labelGainGold;
            public LJUILabel labelNoAward;
            public List<WipeOutGainItem> listAwardTop = new List<WipeOutGainItem>();
            public List<WipeOutGainItem> listAwardBottom = new List<WipeOutGainItem>();

            /// <summary>
            /// Releases every slot and then drops both lists, so after this call the tab cannot be
            /// filled again.
            /// </summary>
            public void Release()
            {
                if (listAwardTop != null)
                {
                    for (int i = 0; i < listAwardTop.Count; ++i)
                    {
                        listAwardTop[i].Release();
                        listAwardTop[i] = null;
                    }
                    listAwardTop = null;
                }
                if (listAwardBottom != null)
                {
                    for (int i = 0; i < listAwardBottom.Count; ++i)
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
            }
        }

        /// <summary>
        /// One reward slot: button, count label, icon, quality frame, fragment marker, the plunder
        /// chip images and the green marker shown when some hero can equip the item.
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

            public void SetPlunderChip(int nPos)
            {
                
            }
            /// <summary>
            /// Image widgets (icon, frame, the five chip images, green marker) are destroyed, while
            /// the button, count label, fragment image and chip root are only unreferenced.
            /// </summary>
            public void Release()
            {
                btnAward = null;
                if (labelItemIcon != null)
                {
                    labelItemIcon.Destroy();
                    labelItemIcon = null;
                }
                labelItemNum = null;
                if (labelItemSide != null)
                {
                    labelItemSide.Destroy();
                    labelItemSide = null;
                }
                imgFrag = null;
                if (imgPlunderChip1 != null)
                {
                    imgPlunderChip1.Destroy();
                    imgPlunderChip1 = null;
                }
                if (imgPlunderChip2 != null)
                {
                    imgPlunderChip2.Destroy();
                    imgPlunderChip2 = null;
                }
                if (imgPlunderChip3 != null)
                {
                    imgPlunderChip3.Destroy();
                    imgPlunderChip3 = null;
                }
                if (imgPlunderChip4 != null)
                {
                    imgPlunderChip4.Destroy();
                    imgPlunderChip4 = null;
                }
                if (imgPlunderChip5 != null)
                {
                    imgPlunderChip5.Destroy();
                    imgPlunderChip5 = null;
                }
                if (GreenPoint != null)
                {
                    GreenPoint.Destroy();
                    GreenPoint = null;
                }
                objPlunderChip = null;
            }
        }

        LJUIDataMap dataMap;
        LJDtPItemCfg itemCfg;
        LJDtEquipCfg equipCfg;
        GameObject goTop;
        GameObject goBottom;
        /// <summary>
        /// appTimer is the reveal timer handle, or -1 when none is running; appIndex is the next
        /// reveal step AppendOneItem will run.
        /// </summary>
        int appTimer = -1;
        int appIndex = 0;
        Transform mainTrs;
        /// <summary>
        /// Server time of the latest hold on a slot button; OnUpdate measures the tips timeout from
        /// it.
        /// </summary>
        public DateTime time;
        public List<WipeOutGainItem> listWipeOnceGainAdd = new List<WipeOutGainItem>();
        public WipeOutGainTab wipeOnceGainTab = new WipeOutGainTab();
        /// <summary>
        /// Decides at reveal step 1 whether the extra-items group is shown; UpdateWipeOncePanel
        /// sets it from addItems.
        /// </summary>
        bool show_add_item = true;

        public LJUIPanelWipeOutOnce(int id)
            : base(id)
        {

        }
        public override void IntialValues()
        {
            dataMap = LJUIDataMap.Instance;
            // Both replies come back through OnDataQuery; until each has arrived, itemCfg or
            // equipCfg stays null.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new Cymevel.Mercenary2.Data.LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new Cymevel.Mercenary2.Data.LJData.QPAll()));
            wipeOnceGainTab.labelGainExp = FindWidget<LJUILabel>("LJUILabelGain1");
            wipeOnceGainTab.labelGainGold = FindWidget<LJUILabel>("LJUILabelGain2");
            wipeOnceGainTab.goAwardTop = FindChild("LJUIAwardTop", cachedTransform).gameObject;
            wipeOnceGainTab.goAwardBottom = FindChild("LJUIAwardBottom", cachedTransform).gameObject;
            wipeOnceGainTab.labelNoAward = FindWidget<LJUILabel>("LJUILabelNoAward1");
            mainTrs = FindChild("LJUIMain", cachedTransform);
            goTop = FindChild("LJUIGain1", cachedTransform).gameObject;
            goBottom = FindChild("LJUIGain2", cachedTransform).gameObject;
            FindAwardItem();
            // Both reward groups start hidden and only AppendOneItem makes them visible.
            goBottom.SetActive(false);
            goTop.SetActive(false);
        }

        /// <summary>
        /// Builds exactly four slots in each of the three lists, with widget names suffixed 1 to 4;
        /// HidePanel and the slot index arithmetic depend on these counts.
        /// </summary>
        void FindAwardItem()
        {
            for (int i = 1; i <= 4; i++)
            {
                WipeOutGainItem temp;
                temp = new WipeOutGainItem();
                temp.btnAward = FindWidget<LJUIButton>("LJUIButtonAwardTop" + i);
                temp.labelItemIcon = FindWidget<LJUIImage>("LJUIImageAwardTopIcon" + i);
                temp.labelItemNum = FindWidget<LJUILabel>("LJUILabelAwardTopSum" + i);
                temp.labelItemSide = FindWidget<LJUIImage>("LJUIImageAwardTopSide" + i);
                temp.imgFrag = FindWidget<LJUIImage>("LJUIImageTopChipIcon" + i);
                temp.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                temp.GreenPoint = FindWidget<LJUIImage>("LJUIImageGreenOne" + i);
                temp.btnAward.AddMsgHandler((LJUIEventWidget.MessageListener)OnItemBtnClick);
                // userData is "panelId|enumName|number" with a 1-based number; for example, the
                // second top slot gets "<IdUIWipeOutOnce>|awardTop|2", which OnItemBtnClick turns
                // back into index 1.
                temp.btnAward.userData = string.Format("{0}|{1}|{2}", LJUIGlobal.IdUIWipeOutOnce, LJUIDataMap.BtnType.awardTop,i.ToString());
                wipeOnceGainTab.listAwardTop.Add(temp);

                temp = new WipeOutGainItem();
                temp.btnAward = FindWidget<LJUIButton>("LJUIButtonAwardBottom" + i);
                temp.labelItemIcon = FindWidget<LJUIImage>("LJUIImageAwardBottomIcon" + i);
                temp.labelItemNum = FindWidget<LJUILabel>("LJUILabelAwardBottomSum" + i);
                temp.labelItemSide = FindWidget<LJUIImage>("LJUIImageAwardBottomSide" + i);
                temp.imgFrag = FindWidget<LJUIImage>("LJUIImageBottomChipIcon" + i);
                temp.GreenPoint = FindWidget<LJUIImage>("LJUIImageGreenAward" + i);
                temp.btnAward.AddMsgHandler((LJUIEventWidget.MessageListener)OnItemBtnClick);
                temp.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                temp.btnAward.userData = string.Format("{0}|{1}|{2}", LJUIGlobal.IdUIWipeOutOnce, LJUIDataMap.BtnType.awardBottom, i.ToString());
                wipeOnceGainTab.listAwardBottom.Add(temp);

                temp = new WipeOutGainItem();
                temp.btnAward = FindWidget<LJUIButton>("LJUIButtonAdded" + i);
                temp.labelItemIcon = FindWidget<LJUIImage>("LJUIImageAddedIcon" + i);
                temp.labelItemNum = FindWidget<LJUILabel>("LJUILabelAddedSum" + i);
                temp.labelItemSide = FindWidget<LJUIImage>("LJUIImageAddedSide" + i);
                temp.imgFrag = FindWidget<LJUIImage>("LJUIImageAddedChipIcon" + i);
                temp.GreenPoint = FindWidget<LJUIImage>("LJUIImageGreenAdded" + i);
                temp.btnAward.AddMsgHandler((LJUIEventWidget.MessageListener)OnItemBtnClick);
                temp.btnAward.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                // Extra-item buttons put 0 in the first field; OnItemBtnClick reads only the
                // second and third fields.
                temp.btnAward.userData = string.Format("{0}|{1}|{2}", 0, LJUIDataMap.BtnType.awardAdd, i.ToString());
                listWipeOnceGainAdd.Add(temp);
            }
        }

        /// <summary>
        /// Dispatches on the runtime type, so the two replies may arrive in either order; any other
        /// data is ignored.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }
            else if (data is LJDtEquipCfg)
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
        /// While tips are open, they are hidden once more than 0.3 seconds of server time have
        /// passed since time, and TipsShow is cleared so the next hold can open them again.
        /// </summary>
        public override void OnUpdate()
        {
            if (LJUIDataSign.Instance.TipsShow)
            {
                if ((LJTime.ServerTime - time).TotalSeconds > 0.3f)
                {
                    LJUIDataSign.Instance.TipsShow = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
                }
            }
            base.OnUpdate();
        }

        /// <summary>
        /// Releases the extra-item slots, then the tab and its slots, before base.Destroy;
        /// afterwards listWipeOnceGainAdd and wipeOnceGainTab are both null.
        /// </summary>
        public override void Destroy()
        {
            dataMap = null;
            itemCfg = null;
            equipCfg = null;
            goTop = null;
            goBottom = null;
            appTimer = -1;
            appIndex = 0;
            mainTrs = null;
            if (listWipeOnceGainAdd != null)
            {
                for (int i = 0; i < listWipeOnceGainAdd.Count; ++i)
                {
                    listWipeOnceGainAdd[i].Release();
                    listWipeOnceGainAdd[i] = null;
                }
                listWipeOnceGainAdd = null;
            }
            if (wipeOnceGainTab != null)
            {
                wipeOnceGainTab.Release();
                wipeOnceGainTab = null;
            }
            base.Destroy();
        }

        /// <summary>
        /// Fills only from sweepResults[0] and addItems, then restarts the reveal; the group roots
        /// are hidden first so a refill never shows stale content before step 0.
        /// </summary>
        private void UpdateWipeOncePanel(LJUIDataMap data)
        {
            goBottom.SetActive(false);
            goTop.SetActive(false);
            if (data.sweepResults == null || data.sweepResults.Count == 0)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJUIDataMap.Instance.canHide = true;
                return;
            }
            if (data.sweepResults.Count != 1)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJUIDataMap.Instance.canHide = true;
                return;
            }

            // Every slot button is hidden here, so slots this result leaves unfilled stay hidden
            // and only the filled ones are made visible below.
            HidePanel();
            
           
            // With no drops, the no-award label takes the place of the top group, but experience
            // and gold are still written.
            if (data.sweepResults[0].DrownItems == null || data.sweepResults[0].DrownItems.Count == 0)
            {
                wipeOnceGainTab.labelNoAward.SetVisible(true);
                wipeOnceGainTab.goAwardTop.SetActive(false);
                wipeOnceGainTab.labelGainExp.SetText("+"+data.sweepResults[0].CharExp);
                wipeOnceGainTab.labelGainGold.SetText("+"+data.sweepResults[0].Gold);
            }
            else
            {
                wipeOnceGainTab.labelNoAward.SetVisible(false);
                
                wipeOnceGainTab.goAwardTop.SetActive(true);
                wipeOnceGainTab.labelGainExp.SetText("+"+data.sweepResults[0].CharExp);
                wipeOnceGainTab.labelGainGold.SetText("+"+data.sweepResults[0].Gold);
                int num = 0;

                // The bottom group is needed only past four drops; for example, 6 drops fill top
                // slots 0 to 3 and bottom slots 0 and 1, while bottom slots 2 and 3 stay hidden.
                if (data.sweepResults[0].DrownItems.Count > 4)
                {
                    wipeOnceGainTab.goAwardBottom.SetActive(true);
                }else
                {
                    wipeOnceGainTab.goAwardBottom.SetActive(false);
                }

                foreach (LJGoodsInfo tempInfo in data.sweepResults[0].DrownItems)
                {
                    int id = tempInfo.ConfigId;
                    int icon = 0;
                    int quality = 0;
                    LJItemTypeEnum type = LJItemTypeEnum.None;

                    // Both tables are consulted; an id found in both takes its icon, quality and
                    // type from the item table, which is read second.
                    var equipTab = equipCfg.GetTab(id) as LJDtEquipTab;
                    if (equipTab != null)
                    {
                        icon = equipTab.IconResId;
                        quality = equipTab.Quality;
                        type = LJItemTypeEnum.Equip;
                    }

                    var itemTab = itemCfg.GetTab(id) as LJDtPItemTab;
                    if (itemTab != null)
                    {
                        icon = itemTab.IconResId;
                        quality = itemTab.Quality;
                        type = (LJItemTypeEnum)(itemTab.Type);
                    }

                    // An id found in neither table still advances num and leaves its slot hidden,
                    // so slot position keeps matching the drop's list position, which
                    // OnItemBtnClick indexes by; drops [A, unknown, B] put A in slot 0 and B in
                    // slot 2.
                    if (equipTab == null && itemTab == null)
                    {
                        num++;
                        continue;
                    }

                    if (num < 4)
                    {
                        // The green marker is reset first and set again only when
                        // getCanEquipEquipment returns at least one hero for this equipment id.
                        wipeOnceGainTab.listAwardTop[num].GreenPoint.Visible = false;

                        if (type == LJItemTypeEnum.Equip)
                        {
                            List<LJDtHero> canEquip = LJUIDataHeroList.Instance.getCanEquipEquipment(equipTab.Id, false);
                            if (canEquip != null && canEquip.Count > 0)
                            {
                                wipeOnceGainTab.listAwardTop[num].GreenPoint.Visible = true;
                            }
                        }
                        wipeOnceGainTab.listAwardTop[num].labelItemIcon.SetIcon(icon);
                        // The frame sprite depends on item type and quality, with quality narrowed
                        // to a byte for the lookup.
                        string strSprite = LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)type, (byte)quality);
                        wipeOnceGainTab.listAwardTop[num].labelItemSide.SetSpriteByName(strSprite);
                        wipeOnceGainTab.listAwardTop[num].labelItemNum.SetText(tempInfo.Num.ToString());
                        wipeOnceGainTab.listAwardTop[num].btnAward.Visible = true;
                        // The fragment marker shows only for Frag and HeroFrag items.
                        wipeOnceGainTab.listAwardTop[num].imgFrag.Visible = type == LJItemTypeEnum.Frag || type == LJItemTypeEnum.HeroFrag;
                    }
                    else if (num - 4 < wipeOnceGainTab.listAwardBottom.Count)
                    {
                        wipeOnceGainTab.listAwardBottom[num - 4].GreenPoint.Visible = false;

                        if (type == LJItemTypeEnum.Equip)
                        {
                            List<LJDtHero> canEquip = LJUIDataHeroList.Instance.getCanEquipEquipment(equipTab.Id, false);
                            if (canEquip != null && canEquip.Count > 0)
                            {
                                wipeOnceGainTab.listAwardBottom[num - 4].GreenPoint.Visible = true;
                            }
                        }
                        wipeOnceGainTab.listAwardBottom[num - 4].labelItemIcon.SetIcon(icon);
                        string strSprite = LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)type, (byte)quality);
                        wipeOnceGainTab.listAwardBottom[num - 4].labelItemSide.SetSpriteByName(strSprite);
                        wipeOnceGainTab.listAwardBottom[num - 4].labelItemNum.SetText(tempInfo.Num.ToString());
                        wipeOnceGainTab.listAwardBottom[num - 4].btnAward.Visible = true;
                        wipeOnceGainTab.listAwardBottom[num - 4].imgFrag.Visible = type == LJItemTypeEnum.Frag || type == LJItemTypeEnum.HeroFrag;
                    }
                    num++;
                }
            }

            // With no extra items, show_add_item stays false and step 1 leaves the extra group
            // hidden.
            if (data.addItems == null || data.addItems.Count == 0)
            {
                show_add_item= false;
            }
            else
            {
                show_add_item = true;
                int num = 0;
                foreach (LJGoodsInfo tempInfo in data.addItems)
                {
                    int id = tempInfo.ConfigId;
                    int icon = 0;
                    int quality = 0;
                    LJItemTypeEnum type = LJItemTypeEnum.None;
                    int nPlunderChips = 0;
                    var equipTab = equipCfg.GetTab(id) as LJDtEquipTab;
                    if (equipTab != null)
                    {
                        icon = equipTab.IconResId;
                        quality = equipTab.Quality;
                        type = LJItemTypeEnum.Equip;
                    }

                    var itemTab = itemCfg.GetTab(id) as LJDtPItemTab;
                    if (itemTab != null)
                    {
                        icon = itemTab.IconResId;
                        quality = itemTab.Quality;
                        type = (LJItemTypeEnum)(itemTab.Type);
                        // For a plunder chip item, a non-empty Params is read as an integer chip
                        // count for SetPlunderChip; int.Parse throws if Params is not a number.
                        if (itemTab.Type == (int)LJItemType.PLUNDER_CHIP && !String.IsNullOrEmpty(itemTab.Params))
                        {
                            nPlunderChips = int.Parse(itemTab.Params);
                        }
                    }

                    if (equipTab == null && itemTab == null)
                    {
                        num++;
                        continue;
                    }

                    // Extra slots are filled the same way as drop slots, indexed by num in
                    // listWipeOnceGainAdd, plus the chip count.
                    listWipeOnceGainAdd[num].GreenPoint.Visible = false;

                    if (type == LJItemTypeEnum.Equip)
                    {
                        List<LJDtHero> canEquip = LJUIDataHeroList.Instance.getCanEquipEquipment(equipTab.Id, false);
                        if (canEquip != null && canEquip.Count > 0)
                        {
                            listWipeOnceGainAdd[num].GreenPoint.Visible = true;
                        }
                    }
                    listWipeOnceGainAdd[num].labelItemIcon.SetIcon(icon);
                    string strSprite = LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)type, (byte)quality);
                    listWipeOnceGainAdd[num].labelItemSide.SetSpriteByName(strSprite);
                    listWipeOnceGainAdd[num].labelItemNum.SetText(tempInfo.Num.ToString());
                    listWipeOnceGainAdd[num].btnAward.Visible = true;
                    listWipeOnceGainAdd[num].imgFrag.Visible = type == LJItemTypeEnum.Frag || type == LJItemTypeEnum.HeroFrag;
                    listWipeOnceGainAdd[num].SetPlunderChip(nPlunderChips);

                    num++;
                }
            }

            // A reveal still running from an earlier SetData is cancelled, so two step sequences
            // never share appIndex.
            if (appTimer != -1)
            {
                CancelTimer(appTimer);
            }
            appIndex = 0;
            // Step 0 runs at once; later steps come from the timer callback, and step 2 cancels
            // the timer.
            AppendOneItem(null);
            appTimer = SetTimer(0.5f, AppendOneItem, false);
        }

        /// <summary>
        /// Runs one reveal step per call, chosen by appIndex: 0 shows the top group and lays out
        /// the active drop groups, 1 shows the extra group if any and lays out the main container,
        /// 2 stops the timer and lifts the UI lock and canHide. Calls after step 2 only increase
        /// appIndex.
        /// </summary>
        private void AppendOneItem(object obj)
        {
            if (appIndex == 0)
            {
                goTop.SetActive(true);

                // Only groups that UpdateWipeOncePanel left active are laid out.
                if (wipeOnceGainTab.goAwardBottom.activeSelf)
                    UIUtils.LayoutChild(wipeOnceGainTab.goAwardBottom.transform, true);
                if(wipeOnceGainTab.goAwardTop.activeSelf)
                    UIUtils.LayoutChild(wipeOnceGainTab.goAwardTop.transform, true);
            }
            else if (appIndex == 1)
            {
                if (show_add_item)
                    goBottom.SetActive(true);
                UIUtils.LayoutChild(mainTrs, false);
            }
            else if (appIndex == 2)
            {
                CancelTimer(appTimer);
                appTimer = -1;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                LJUIDataMap.Instance.canHide = true;
            }
            appIndex++;
        }

        /// <summary>
        /// The UI is locked and canHide cleared before filling, and AppendOneItem undoes both at
        /// step 2 (UpdateWipeOncePanel at once when there is no single result to draw).
        /// </summary>
        public override bool SetData(Data.LJUIData data)
        {
            if (base.SetData(data))
            {
                // Only LJUIDataMap is handled; any other data returns false without taking the
                // lock.
                if (data is LJUIDataMap)
                {
                    LJUIDataMap.Instance.canHide = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
                    UpdateWipeOncePanel((LJUIDataMap)data);
                    return true;
                }
                return false;  
            }

            return false;
            
        }

        /// <summary>
        /// Hides the first four buttons of each slot list and both reward groups; this needs every
        /// list to hold four entries, as FindAwardItem builds them.
        /// </summary>
        private void HidePanel()
        {
            for (int i = 0; i < 4; i++)
            {
                listWipeOnceGainAdd[i].btnAward.Visible = false;
                wipeOnceGainTab.listAwardTop[i].btnAward.Visible = false;
                wipeOnceGainTab.listAwardBottom[i].btnAward.Visible = false;
            }
            goBottom.SetActive(false);
            goTop.SetActive(false);
        }

        /// <summary>
        /// Maps a held slot back to its source: top slots read DrownItems[index], bottom slots
        /// DrownItems[index + 4], extra slots addItems[index].
        /// </summary>
        void OnItemBtnClick(System.Object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            // Only a hold acts; a plain click does nothing here.
            if (btn.GetButtonState() == LJUIButton.OperateType.Hold)
            {
                string btnStr = btn.userData;
                if (btnStr.Length == 0)
                {
                    return;
                }
                string[] btnInfo = btnStr.Split('|');
                string btnType = btnInfo[1];
                // The third field is the 1-based slot number; for example, "0|awardAdd|3" gives
                // index 2 and selects addItems[2].
                int index = int.Parse(btnInfo[2]) - 1;

                if (btnType.Equals(LJUIDataMap.BtnType.awardTop.ToString()))
                {
                    LJUIDataSign.Instance.itemKey = dataMap.sweepResults[0].DrownItems[index].ConfigId.ToString(); ;
                }
                else if (btnType.Equals(LJUIDataMap.BtnType.awardBottom.ToString()))
                {
                    LJUIDataSign.Instance.itemKey = dataMap.sweepResults[0].DrownItems[index + 4].ConfigId.ToString(); ;
                }
                else if (btnType.Equals(LJUIDataMap.BtnType.awardAdd.ToString()))
                {
                    LJUIDataSign.Instance.itemKey = dataMap.addItems[index].ConfigId.ToString(); ;
                }
                // time is refreshed on every hold, even while tips are open, which delays the
                // close in OnUpdate; only a hold made while no tips are shown positions and opens
                // the tips panel.
                time = LJTime.ServerTime;
                if (!LJUIDataSign.Instance.TipsShow)
                {
                    LJUIDataSign.Instance.TipsShow = true;
                    LJUIDataSign.Instance.TipsPosition = btn.cachedTransform.position;
					// Tip placement uses the button's world position, its widget bounds size and
					// that position converted to screen space relative to this panel.
					LJUIDataSign.Instance.IconSize = NGUIMath.CalculateRelativeWidgetBounds(btn.cachedTransform).size;
                    LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform, LJUIDataSign.Instance.TipsPosition);
                    LJUIDataMap.Instance.showTips = tipsType.FightTips;
                    LJUIDataSign.Instance.ShowCanEquipHeros = true;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISignTips);
                }
            }
        }
    }
}
