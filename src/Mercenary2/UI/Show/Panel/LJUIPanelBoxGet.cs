/*
 * Shows the result of a box draw as one, six or ten closed boxes that open to reveal the drawn
 * items, with redraw and close buttons afterwards. IntialValues keeps the six- or ten-slot layout
 * according to box type, binds the widgets into BoxUIItem records and queries the player record.
 * SetData then handles three data kinds: LJUIDataBox fills the boxes and the redraw cost,
 * LJUIDataBoxUI reports a confirmed pick and opens boxes, and LJUIDataBoxHide toggles the active
 * layout. A click only sends a pick event and queues the slot; the box opens when confirmation
 * comes back through SetData, and after open-all every unopened box opens one per timer call.
 * Opening a hero pauses that timer, shows the new-hero panel and moves this panel off screen until
 * that panel's close callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 抽奖界面
    /// </summary>
    public class LJUIPanelBoxGet : LJUIPanel
    {
        /// <summary>
        /// Event names passed to SendMessage: both redraw buttons send AgainBtnClickEvent, and a
        /// slot click or a single-box click sends PickUpOneClickEvent.
        /// </summary>
        public const string AgainBtnClickEvent = "AgainBtnClickEvent";
        //一键完成事件
        public const string PickUpOneClickEvent = "PickUpOneClickEvent";
        /// <summary>
        /// Sent by OnOpenAllBtnClick; its confirmation arrives back as LJUIDataBoxUI with IsPickOne
        /// false, which starts the timed opening in SetData.
        /// </summary>
        public const string PickUpAllClickEvent = "PickUpAllClickEvent";

        /// <summary>
        /// Id of the auto-open timer, or -1 when none runs; CheckNewHero pauses it and
        /// OnHeroShowClose resumes it only when it is not -1, and OpenNextBox sets it back to -1
        /// after cancelling.
        /// </summary>
        private int timerId = -1;

        #region 组件
        private LJUIButton openAllBtn;                    //全部打开开关
        /// <summary>
        /// Shown together with a redraw button once all boxes are open; clicking it sends
        /// CloseBtnClickEvent.
        /// </summary>
        public LJUIButton okBtn;
        private LJUIButton againTenBtn;
        private LJUIButton againOneBtn;

        /// <summary>
        /// UpdateInfo writes either a token count or the money price into these labels, depending
        /// on how many draw tokens the bag holds.
        /// </summary>
        private LJUILabel againTenCostLabel;
        private LJUILabel againOneCostLabel;

        /// <summary>
        /// InitialUI sets the currency icon here, and UpdateInfo may replace it with a token or
        /// activity icon.
        /// </summary>
        private LJUIImage moneyIconImage;
        private LJUIImage moneyOnceIconImage;

        private LJUIButton shareBtn;

        #endregion

        #region  变量

        /// <summary>
        /// Boxes opened since the last InitialUI, counted only by OpenBox; compared with
        /// CurDrawCount to decide when the ten-draw redraw button appears. PickUpOneBox does not
        /// change it.
        /// </summary>
        private byte openCount;
        /// <summary>
        /// Next position in needOpenItems for OpenNextBox; reset to 0 before each timed run.
        /// </summary>
        private byte openIndex;
        /// <summary>
        /// Copy of CurDrawCount taken in UpdateInfo; the value 1 selects the single-box layout.
        /// </summary>
        private byte totalBoxCount;
        
        /// <summary>
        /// Touch hint shown while multi-layout boxes wait to be opened; hidden again once opening
        /// ends and in the single layout.
        /// </summary>
        private Transform tipsTran;

        private LJUISound openSound;

        /// <summary>
        /// Slot indices clicked while a pick confirmation is pending; SetData opens each and then
        /// clears the list. A slot clicked twice is queued twice, but OpenBox returns early for an
        /// already open box.
        /// </summary>
        private List<int> openQueue = new List<int>();

        private Transform oneBoxTran;
        private Transform tenBoxTran;
        private Transform sixBoxTran;

        /// <summary>
        /// Filled by OnDataQuery from the query sent at the end of InitialBoxUI; GetBagItem and the
        /// activity cost read it, so both need it to be non-null.
        /// </summary>
        public LJDtPlayerMe playerMe;

        /// <summary>
        /// Record for the lone box of a one-box draw, opened through PickUpOneBox rather than
        /// OpenBox.
        /// </summary>
        private BoxUIItem oneBoxUIItems;
        /// <summary>
        /// Box whose hero popup is currently showing; OnHeroShowClose may switch its display to
        /// hero fragments.
        /// </summary>
        private BoxUIItem changeBoxItem;

        /// <summary>
        /// One record per multi-layout slot in slot order, so list index i matches button
        /// LJUIButtonBox(i+1) and that button's userData string.
        /// </summary>
        private List<BoxUIItem> boxUIItems = new List<BoxUIItem>();

        #endregion

        public LJUIPanelBoxGet(int id)
            : base(id)
        {

        }

        /// <summary>
        /// 界面动画时间
        /// </summary>
        private float animSL;
        /// <summary>
        /// animSL and animGL hold the lengths of the metalopen and goldopen clips, read in
        /// InitialBoxUI to derive the shared animTime.
        /// </summary>
        private float animGL;
        /// <summary>
        /// 换卡效果时候的方块 
        /// </summary>
        private BoxUIItem changeFragItem;

        /// <summary>
        /// 通用一个砰方块最开始的位置
        /// </summary>
        Vector3 oldPos = Vector3.zero;
        

        /// <summary>
        /// Soul draws use the six-slot layout and all other box types the ten-slot one. The unused
        /// layout is removed before InitialBoxUI looks up slot widgets by name, so only the kept
        /// layout's slots are bound.
        /// </summary>
        public override void IntialValues()
        {
            if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
            {
                Transform trans = FindChild("LJUITen");
                if (trans != null)
                {
                    // DestroyImmediate removes the object at once, whereas Destroy would defer it
                    // to the end of the frame and leave it visible to the lookups that follow in
                    // this same call.
                    GameObject.DestroyImmediate(trans.gameObject);
                }
                InitialBoxUI(6);
            }
            else 
            {
                Transform trans = FindChild("LJUISix");
                if (trans != null)
                {
                    GameObject.DestroyImmediate(trans.gameObject);
                }
                InitialBoxUI(10);
            }
           
        }

        /// <summary>
        /// Binds count slot records, then the single-box record, the buttons, labels and sound, and
        /// finally measures the open animations. Each slot gets both a gold and a silver widget
        /// set, because the current box type decides later which set is shown and filled.
        /// </summary>
        private void InitialBoxUI(int count)
        {
            for (var i = 0; i < count; i++)
            {
                // Slot i's widgets carry the suffix i+1; for example slot 0 uses LJUIButtonBox1,
                // LJUILabelBox1 and LJUIImageEquipIcon1.
                Transform controlTran = FindChild("LJUIButtonBox" + (i + 1));
                var item = new BoxUIItem();
                item.Btn = FindWidget<LJUIButton>("LJUIButtonBox" + (i + 1),null,true);
                // The slot index travels as a string on the button and is parsed back in
                // OnBoxItemClick to find this record in boxUIItems.
                item.Btn.userData = i.ToString();
                item.Btn.AddMsgHandler(OnBoxItemClick);
                item.Name = FindWidget<LJUILabel>("LJUILabelBox" + (i + 1),controlTran);

                // Without a slot container, the animation, effect and item widgets stay null;
                // OpenBox then skips its animation and effect step for that slot.
                if (controlTran != null)
                {
                    // Goldone and metalone are the gold and silver variants of the box; icon,
                    // number, side and chip widgets are searched inside each of them.
                    item.gAnimTran = FindChild("Goldone", controlTran);
                    item.sAnimTran = FindChild("metalone", controlTran);

                    //金界面一些关键组件

                    item.SilverEffectTran = FindChild("Tx_Ui_DiamondBox", controlTran);   //白银特效
                    item.GoldEffectTran = FindChild("Tx_Ui_GoldBox", controlTran);        //黄金特效
                    item.gIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon" + (i + 1), item.gAnimTran);
                    item.gNum = FindWidget<LJUILabel>("LJUILabelEquipSum" + (i + 1), item.gAnimTran);
                    item.gSide = FindWidget<LJUIImage>("LJUIImageEquipSide" + (i + 1), item.gAnimTran);
                    item.gfragImage = FindWidget<LJUIImage>("LJUIImageChipIcon" + (i + 1), item.gAnimTran);

                    //银界面的关键组件
                    item.sfragImage = FindWidget<LJUIImage>("LJUIImageChipIcon" + (i + 1), item.sAnimTran);
                    item.sIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon" + (i + 1), item.sAnimTran);
                    item.sNum = FindWidget<LJUILabel>("LJUILabelEquipSum" + (i + 1), item.sAnimTran);
                    item.sSide = FindWidget<LJUIImage>("LJUIImageEquipSide" + (i + 1), item.sAnimTran);
                }
                boxUIItems.Add(item);
            }
            // The single-box record uses the same widget names without a numeric suffix, searched
            // under LJUIOne.
            var itemOne = new BoxUIItem();
            oneBoxTran = FindChild("LJUIOne");
            itemOne.Btn = FindWidget<LJUIButton>("LJUIButtonBoxOne",null,true);

            tipsTran = FindChild("LJUIImageTouchBg");
            
            // Clicking the single box only sends the pick event; the box opens later in SetData
            // through PickUpOneBox.
            itemOne.Btn.AddMsgHandler(OnOpenOneBox);

            itemOne.gAnimTran = FindChild("Goldone",oneBoxTran);
            itemOne.sAnimTran = FindChild("metalone",oneBoxTran);
            
            itemOne.gNum = FindWidget<LJUILabel>("LJUILabelEquipSum", itemOne.gAnimTran);
            itemOne.gIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon", itemOne.gAnimTran);
            itemOne.gfragImage = FindWidget<LJUIImage>("LJUIImageChipIcon", itemOne.gAnimTran);
            itemOne.gSide = FindWidget<LJUIImage>("LJUIImageEquipSide", itemOne.gAnimTran);

            itemOne.Name = FindWidget<LJUILabel>("LJUILabelBox1", oneBoxTran);

            itemOne.sNum = FindWidget<LJUILabel>("LJUILabelEquipSum", itemOne.sAnimTran);
            itemOne.sIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon", itemOne.sAnimTran);
            itemOne.sfragImage = FindWidget<LJUIImage>("LJUIImageChipIcon", itemOne.sAnimTran);
            itemOne.sSide = FindWidget<LJUIImage>("LJUIImageEquipSide", itemOne.sAnimTran);

            itemOne.GoldEffectTran = FindChild("Tx_Ui_GoldBox", oneBoxTran);
            itemOne.SilverEffectTran = FindChild("Tx_Ui_DiamondBox", oneBoxTran);

            oneBoxUIItems = itemOne;

            againTenCostLabel = FindWidget<LJUILabel>("LJUILabelAgainNum",null,true);
            againOneCostLabel = FindWidget<LJUILabel>("LJUILabelAgainOneNum",null,true);

            openAllBtn = FindWidget<LJUIButton>("LJUIButtonOpenAll",null,true);
            okBtn = FindWidget<LJUIButton>("LJUIButtonOk",null,true);
            againTenBtn = FindWidget<LJUIButton>("LJUIButtonAgain",null,true);
            againOneBtn = FindWidget<LJUIButton>("LJUIButtonAgainOne",null,true);
            shareBtn = FindWidget<LJUIButton>("LJUIButtonShare",null,true);
            openSound = FindWidget<LJUISound>("LJUIShowSound",null,true);

            moneyIconImage = FindWidget<LJUIImage>("LJUIImageAgainCoin",null,true);
            moneyOnceIconImage = FindWidget<LJUIImage>("LJUIImageAgainOneCoin",null,true);

            openAllBtn.AddMsgHandler(OnOpenAllBtnClick);
            okBtn.AddMsgHandler(OnOkBtnClick);
            againTenBtn.AddMsgHandler(OnTenAgainBtnClick);
            againOneBtn.AddMsgHandler(OnOneAgainBtnClick);

            tenBoxTran = FindChild("LJUITen");

            sixBoxTran = FindChild("LJUISix");

            // The single box's clips serve as the timing reference for every box, so both clips
            // must exist on it for the indexers below to work.
            Animation animI = oneBoxUIItems.sAnimTran.animation;
            Animation animII = oneBoxUIItems.gAnimTran.animation;

            animSL = animI["metalopen"].length;
            animGL = animII["goldopen"].length;

            // The longer clip wins, e.g. metalopen 0.8 s and goldopen 1.2 s give animTime 1.2 s,
            // which then delays the redraw buttons and the item names.
            LJUIDataBox.Instance.animTime = animSL > animGL ? animSL : animGL;
            // oldPos is the position OnHeroShowClose restores after the hero popup moved this
            // panel away.
            cachedTransform.localPosition = oldPos = Vector3.zero;
            // The hint stays hidden here; UpdateInfo shows it only for multi-box draws.
            UIUtils.SetActive(tipsTran.gameObject, false);

            // The player is loaded, so OnDataQuery fills playerMe during this call, before
            // UpdateInfo (GetBagItem and the activity cost) reads it.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                                 new LJDtPlayer.QPBase()));
        }


        /// <summary>
        /// Acts only when base.SetData accepts the data. It always snaps the panel back to the
        /// origin first, which also undoes the off-screen move made for a hero popup.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                cachedTransform.localPosition = Vector3.zero;
                // A full refresh: InitialUI resets the open flags, buttons and counter before
                // UpdateInfo fills in the new draw.
                if (data is LJUIDataBox)
                {
                    InitialUI();
                    UpdateInfo(data as LJUIDataBox);
                }
                else if (data is LJUIDataBoxUI)
                {
                    var d = data as LJUIDataBoxUI;
                    // The flag is cleared on the shared instance so the same confirmation is not
                    // replayed by a later SetData.
                    if (d.IsPickUpSuccess)//选择开始开宝箱
                    {
                        LJUIDataBoxUI.Instance.IsPickUpSuccess = false;
                        //一键领取
                        if (d.IsPickOne)
                        {
                            // A multi draw opens every queued slot and empties the queue; a
                            // one-box draw opens the single box instead.
                            if (LJUIDataBox.Instance.CurDrawCount != 1) //非一次性的开启
                            {
                                foreach (var item in openQueue)
                                {
                                    OpenBox(boxUIItems[item]);
                                }
                                openQueue.Clear();
                            }
                            else
                            {
                                PickUpOneBox();
                            }
                        }
                        else
                        {
                            // Open-all was confirmed: every not-yet-open slot is collected, e.g. 3
                            // of 10 already open leaves 7 in needOpenItems. SetTimer with 0.2 then
                            // drives OpenNextBox, which opens one box per call and cancels the
                            // timer when finished.
                            openIndex = 0;
                            //查找没有开启过的卡片
                            needOpenItems = boxUIItems.FindAll(delegate(BoxUIItem item)
                            {
                                return !item.IsOpen;
                            });
                            //开启器件!
                            timerId = SetTimer(0.2f, OpenNextBox, false);
                        }
                    }

                }
                else if (data is LJUIDataBoxHide)
                {
                    var d = data as LJUIDataBoxHide;
                    // Hide data affects only Gold and Soul draws; the container toggled is chosen
                    // by CurDrawCount 1, 6 or 10, and any other count changes nothing.
                    if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold ||
                        LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul )
                    {
                        if (d.IsHide)
                        {
                            if (LJUIDataBox.Instance.CurDrawCount == 1)
                            {
                                UIUtils.SetActive(oneBoxTran.gameObject, false);
                            }
                            if (LJUIDataBox.Instance.CurDrawCount == 6)
                            {
                                UIUtils.SetActive(sixBoxTran.gameObject, false);
                            }
                            if (LJUIDataBox.Instance.CurDrawCount == 10)
                            {
                                UIUtils.SetActive(tenBoxTran.gameObject, false);
                            }
                        }
                        else 
                        {
                            if (LJUIDataBox.Instance.CurDrawCount == 1)
                            {
                                UIUtils.SetActive(oneBoxTran.gameObject, true);
                            }
                            if (LJUIDataBox.Instance.CurDrawCount == 10)
                            {
                                UIUtils.SetActive(tenBoxTran.gameObject, true);
                            }
                            if (LJUIDataBox.Instance.CurDrawCount == 6)
                            {
                                UIUtils.SetActive(sixBoxTran.gameObject, true);
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps only a player result; any other data type leaves playerMe unchanged.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
        }

        /// <summary>
        /// Fills the boxes from LJUIDataBox for Gold, Silver, Soul and Activity draws; any other
        /// box type leaves the panel untouched. CurDrawCount 1 uses the single layout, and any
        /// other count uses the multi layout.
        /// </summary>
        private void UpdateInfo(LJUIDataBox data)
        {
            if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold
                || data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSilver
                || data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul || data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxActivity)
            {
                if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                {
                    // Open-all is offered for Gold only at or above the configured VIP level; for
                    // the other handled types it is always offered.
                    if ((int)data.pdt.VipLevel >= LJUIDataBox.Instance.GoldOpenAllVipLevel)
                    {
                        openAllBtn.Visible = true;
                    }
                    else
                    {
                        openAllBtn.Visible = false;
                    }
                }
                else
                {
                    openAllBtn.Visible = true;
                }

                totalBoxCount = data.CurDrawCount;

                if (totalBoxCount != 1)
                {
                    UIUtils.SetActive(tipsTran.gameObject, true);

                    if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                    {
                        UIUtils.SetActive(FindChild("LJUISix").gameObject, true);
                    }
                    else
                    {
                        UIUtils.SetActive(FindChild("LJUITen").gameObject, true);
                    }
                    UIUtils.SetActive(FindChild("LJUIOne").gameObject, false);

                    // i walks the slots alongside BoxeItems; slots beyond BoxeItems.Count get the
                    // idle animation and hidden effects but no new item data.
                    var i = 0;
                    foreach (BoxUIItem item in boxUIItems)
                    {
                        // Gold and Soul show the gold variant with its idle clip, while Silver and
                        // Activity show the silver variant.
                        if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold || LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                        {
                            UIUtils.SetActive(item.gAnimTran.gameObject, true);
                            UIUtils.SetActive(item.sAnimTran.gameObject, false);
                            PlayAnimation(item.gAnimTran, "idlegoldbox");
                        }
                        else
                        {
                            UIUtils.SetActive(item.sAnimTran.gameObject, true);
                            UIUtils.SetActive(item.gAnimTran.gameObject, false);
                            PlayAnimation(item.sAnimTran, "idlemetalbox");
                        }
                        UIUtils.SetActive(item.GoldEffectTran.gameObject, false);
                        UIUtils.SetActive(item.SilverEffectTran.gameObject, false);
                        if (i < data.BoxeItems.Count)
                        {
                            BoxItemUIData temp = data.BoxeItems[i];

                            item.SetIcon(temp.IconId, temp.ItemType);

                            if (item.Name != null)
                            {
                                item.Name.SetTextByKeyWord(temp.Name);
                            }

                            item.SetNumber(temp.Num);
                            item.SetSide(LJUIUtils.Instance.GetItemBIconByQuality(temp.ItemType, temp.Quality));
                            // Hide plus IsOpen false gives the closed look, and the button stays
                            // visible so the slot can be clicked.
                            item.Hide();
                            item.IsOpen = false;
                            item.Btn.Visible = true;
                            item.boxItem = temp;
                            // Chip type comes from the item config only when the entry has Type 34
                            // and non-empty Params, parsed as an int; otherwise it stays 0.
                            // int.Parse throws on non-numeric text.
                            int nChipType = 0;
                            LJDtPItemCfg pCfg = LJUIUtils.Instance.GetItemCfg();
                            if (pCfg != null)
                            {
                                LJDtPItemTab tab = pCfg.GetTab( temp.Id ) as LJDtPItemTab;
                                if ( tab != null && tab.Type == 34 && !string.IsNullOrEmpty(tab.Params))
                                {
                                    nChipType = int.Parse( tab.Params );
                                }
                            }
                            
                            //暂用一个充值类型来判断
                            if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                            {
                                item.SetPlunderChip(true, nChipType);
                            }
                            else
                            {
                                item.SetPlunderChip(false, nChipType);
                            }

                            // A box the data marks as already opened is opened without the hero
                            // popup, and it still counts toward openCount.
                            if (temp.IsAlreadyOpen)
                            {
                                OpenBox(item,false);
                            }
                        }
                        i++;
                    }
                    LJDtBagItem itemPay = null;
                    if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                    {
                        //检查是否买过筹码
                        itemPay = GetBagItem(LJUIDataBoxUI.Instance.GoldVolumeID);
                        // With 20 or more tokens the label shows 10 and the token icon, e.g. 25
                        // tokens gives "10"; with 19 the label shows the Gold TenMoney price with
                        // the diamond icon.
                        if (itemPay != null && itemPay.Number >= 20)
                        {
                            againTenCostLabel.SetText("10");
                            moneyIconImage.SetSpriteByName("UINewIconRouleauJewel");
                        }
                        else
                        {
                            //设置抽卡图标
                            moneyIconImage.SetSpriteByName("UINewIconDiamond");
                            //设置抽卡钱
                            againTenCostLabel.SetText(data.Boxes[LJDtBox.LJBoxTypeEnum.BoxGold].TenMoney.Number.ToString());
                        }
                    }

                    if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSilver)
                    {
                        itemPay = GetBagItem(LJUIDataBoxUI.Instance.SilverVolumeID);
                        if (itemPay != null && itemPay.Number >= 20)
                        {
                            againTenCostLabel.SetText("10");
                            moneyIconImage.SetSpriteByName("UINewIconRouleauGold");
                        }
                        else
                        {
                            //设置抽卡图标
                            moneyIconImage.SetSpriteByName("UINewIconMoney");
                            //设置抽卡钱
                            againTenCostLabel.SetText(data.Boxes[LJDtBox.LJBoxTypeEnum.BoxSilver].TenMoney.Number.ToString());
                        }
                    }

                    // Soul writes its OnceMoney price into the ten-draw label and leaves the
                    // diamond icon set by InitialUI.
                    if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                    {
                        //设置抽卡钱
                        againTenCostLabel.SetText(data.Boxes[LJDtBox.LJBoxTypeEnum.BoxSoul].OnceMoney.Number.ToString());
                    }
                }
                else
                {
                    UIUtils.SetActive(tipsTran.gameObject, false);
                    // Only one of the two multi layouts still exists after IntialValues, so each
                    // lookup is checked before use.
                    if (FindChild("LJUITen") != null)
                    {
                        UIUtils.SetActive(FindChild("LJUITen").gameObject, false);
                    }
                    if (FindChild("LJUISix") != null)
                    {
                        UIUtils.SetActive(FindChild("LJUISix").gameObject, false);
                    }
                    UIUtils.SetActive(FindChild("LJUIOne").gameObject, true);

                    // In the single layout only Gold uses the gold variant; every other type, Soul
                    // included, shows the silver one.
                    if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                    {
                        UIUtils.SetActive(oneBoxUIItems.gAnimTran.gameObject, true);
                        UIUtils.SetActive(oneBoxUIItems.sAnimTran.gameObject, false);
                        PlayAnimation(oneBoxUIItems.gAnimTran, "idlegoldbox");
                    }
                    else
                    {
                        UIUtils.SetActive(oneBoxUIItems.sAnimTran.gameObject, true);
                        UIUtils.SetActive(oneBoxUIItems.gAnimTran.gameObject, false);
                        PlayAnimation(oneBoxUIItems.sAnimTran, "idlemetalbox");
                    }

                    if (oneBoxUIItems.GoldEffectTran != null)
                    {
                        UIUtils.SetActive(oneBoxUIItems.GoldEffectTran.gameObject, false);
                    }

                    if (oneBoxUIItems.SilverEffectTran != null)
                    {
                        UIUtils.SetActive(oneBoxUIItems.SilverEffectTran.gameObject, false);
                    }


                    // The single layout reads only the first entry, so BoxeItems must hold at
                    // least one item or this indexer throws.
                    BoxItemUIData temp = data.BoxeItems[0];

                    if (oneBoxUIItems.Name != null)
                    {
                        oneBoxUIItems.Name.SetTextByKeyWord(temp.Name);
                    }

                    oneBoxUIItems.SetIcon(temp.IconId, temp.ItemType);

                    oneBoxUIItems.SetNumber(temp.Num);
                    oneBoxUIItems.SetSide(LJUIUtils.Instance.GetItemBIconByQuality(temp.ItemType, temp.Quality));
                    oneBoxUIItems.Hide();
                    oneBoxUIItems.IsOpen = false;
                    oneBoxUIItems.Btn.Visible = true;
                    oneBoxUIItems.boxItem = temp;
                    int nChipType = 0;
                    LJDtPItemCfg pItemCfg = LJUIUtils.Instance.GetItemCfg();
                    if (pItemCfg != null)
                    {
                        LJDtPItemTab tabItem = pItemCfg.GetTab(temp.Id) as LJDtPItemTab;
                        if (tabItem != null && tabItem.Type == 34 && !string.IsNullOrEmpty(tabItem.Params))
                        {
                            nChipType = int.Parse(tabItem.Params);
                        }
                    }

                    //暂用一个充值类型来判断
                    if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                    {
                        oneBoxUIItems.SetPlunderChip(true, nChipType);
                    }
                    else
                    {
                        oneBoxUIItems.SetPlunderChip(false, nChipType);
                    }

                    // Already opened on the server: it is opened at once without the hero popup.
                    if (temp.IsAlreadyOpen)
                    {
                        PickUpOneBox(false);
                    }
                    LJDtBagItem itemPay = null;
                    if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                    {
                        itemPay = GetBagItem(LJUIDataBoxUI.Instance.GoldVolumeID);
                        // One token-priced draw needs at least 2 tokens, e.g. 2 shows "1" with the
                        // token icon, while 1 shows the Gold OnceMoney price with the diamond
                        // icon.
                        if (itemPay != null && itemPay.Number >= 2)
                        {
                            againOneCostLabel.SetText("1");
                            //金币筹码替代
                            moneyOnceIconImage.SetSpriteByName("UINewIconRouleauJewel");
                        }
                        else
                        {
                            //设置抽卡图标
                            moneyOnceIconImage.SetSpriteByName("UINewIconDiamond");
                            //设置抽卡钱
                            againOneCostLabel.SetText(data.Boxes[LJDtBox.LJBoxTypeEnum.BoxGold].OnceMoney.Number.ToString());
                        }
                    }
                    else if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxActivity)
                    {
                        // With a non-zero PickUpIndex, the display is rebuilt from the item, equip
                        // and hero configs, searched in that order; the first hit supplies name,
                        // icon and quality. If none matches, the name is empty and the icon id is
                        // 0.
                        if (LJUIDataBox.Instance.PickUpIndex != 0)
                        {
                            string name = string.Empty;
                            int resid = 0;
                            int quailty = 0;
                            bool isHero = false;
                            LJItemTypeEnum itemType = LJItemTypeEnum.None;
                            if (pItemCfg != null)
                            {
                                LJDtPItemTab item = pItemCfg.GetTab(LJUIDataBox.Instance.PickUpIndex) as LJDtPItemTab;
                                if (item != null)
                                {
                                    name = item.Name;
                                    resid = item.IconResId;
                                    quailty = item.Quality;
                                    itemType = (LJItemTypeEnum)item.Type;
                                }
                                else
                                {
                                    LJDtEquipCfg equipCfg = LJUIUtils.Instance.GetEquipCfg();
                                    if (equipCfg != null)
                                    {
                                        LJDtEquipTab equipItem = equipCfg.GetTab(LJUIDataBox.Instance.PickUpIndex) as LJDtEquipTab;
                                        if (equipItem != null)
                                        {
                                            name = equipItem.Name;
                                            resid = equipItem.IconResId;
                                            quailty = equipItem.Quality;
                                        }
                                        else
                                        {
                                            LJDtHeroCfg heroCfg = LJUIUtils.Instance.GetHeroCfg();
                                            if (heroCfg != null)
                                            {
                                                LJDtHeroTab heroTab = heroCfg.GetTab(LJUIDataBox.Instance.PickUpIndex) as LJDtHeroTab;
                                                if (heroTab != null)
                                                {
                                                    name = heroTab.Name;
                                                    resid = heroTab.IconResId;
                                                    // Heroes found here get quality 1 and take their
                                                    // side frame from GetHeroIconSideByQuality instead
                                                    // of the equip frame.
                                                    quailty = 1;
                                                    isHero = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (oneBoxUIItems.Name != null)
                            {
                                oneBoxUIItems.Name.SetTextByKeyWord(name);
                            }

                            oneBoxUIItems.SetIcon(resid, itemType);

                            oneBoxUIItems.SetNumber(temp.Num);
                            // The equip frame is the default, and itemType stays None unless the
                            // item config matched.
                            string sideName = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip,
                                                                                       (byte) quailty);
                            if (isHero)
                            {
                                sideName = LJUIUtils.Instance.GetHeroIconSideByQuality(quailty);
                            }

                            oneBoxUIItems.SetSide(sideName);
                            // The label shows how many ActivityBoxID items the player holds, and
                            // it is left unchanged when the bag has none.
                            LJDtBagItem activityItem = playerMe.GetBagItem(LJUIDataBox.Instance.ActivityBoxID);
                            if (activityItem != null)
                            {
                                againOneCostLabel.SetText(activityItem.Number.ToString());
                            }
                            moneyOnceIconImage.SetSpriteByName("LJUINewIconActivityCoin");
                        }                        
                    }
                    else if (data.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSilver)
                    {
                        itemPay = GetBagItem(LJUIDataBoxUI.Instance.SilverVolumeID);
                        if (itemPay != null && itemPay.Number >= 2)
                        {
                            againOneCostLabel.SetText("1");
                            //金币筹码替代
                            moneyOnceIconImage.SetSpriteByName("UINewIconRouleauGold");
                        }
                        else
                        {
                            //设置抽卡图标
                            moneyOnceIconImage.SetSpriteByName("UINewIconMoney");
                            //设置抽卡钱
                            againOneCostLabel.SetText(data.Boxes[LJDtBox.LJBoxTypeEnum.BoxSilver].OnceMoney.Number.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the state for a new draw: clears the open flags, hides every action button,
        /// zeroes openCount and sets the currency icons by box type.
        /// </summary>
        private void InitialUI()
        {
            foreach (BoxUIItem item in boxUIItems)
            {
                item.IsOpen = false;
            }
            openAllBtn.Visible = false;
            againOneBtn.Visible = false;
            againTenBtn.Visible = false;
            okBtn.Visible = false;
            openCount = 0;
            // Clearing IsPickedAll makes slot clicks go through the pick-and-confirm path again.
            LJUIDataBoxUI.Instance.IsPickedAll = false;

            // Gold and Soul draws are priced with the diamond icon, all other types with the gold
            // icon; UpdateInfo may override these afterwards.
            if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold ||
                LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
            {
                //设置抽卡图标
                moneyIconImage.SetSpriteByName(LJUIUtils.Instance.GetMoneyIconByType(LJDropDownEnum.Diamond));
                //设置抽卡图标
                moneyOnceIconImage.SetSpriteByName(LJUIUtils.Instance.GetMoneyIconByType(LJDropDownEnum.Diamond));
            }
            else
            {
                //设置抽卡图标
                moneyIconImage.SetSpriteByName(LJUIUtils.Instance.GetMoneyIconByType(LJDropDownEnum.Gold));
                //设置抽卡图标
                moneyOnceIconImage.SetSpriteByName(LJUIUtils.Instance.GetMoneyIconByType(LJDropDownEnum.Gold));
            
            }

        }

        /// <summary>
        /// Linear search over the player's bag for the first entry with this item id; it returns
        /// null when there is none. playerMe must already be set.
        /// </summary>
        private LJDtBagItem GetBagItem(int id)
        {
            foreach (LJDtBagItem bagItem in playerMe.BagItems)
            {
                if (bagItem.ItemId == id)
                {
                    return bagItem;
                }
            }
            return null;
        }

        /// <summary>
        /// 开始开启卡片
        /// </summary>
        /// <param name="obj"></param>
        private void OnBoxItemClick(object obj)
        {
            var itemBtn = obj as LJUIButton;
            if (itemBtn != null)
            {
                // userData holds the slot index set in InitialBoxUI.
                int itemIndex = int.Parse(itemBtn.userData);
                if (boxUIItems[itemIndex].IsOpen)
                {
                    return;
                }
                // After open-all, a click opens the box immediately, hero popup included, and the
                // redraw button appears at once when the count reaches CurDrawCount, without the
                // animation delay.
                if (LJUIDataBoxUI.Instance.IsPickedAll)
                {
                    OpenBox(boxUIItems[itemIndex], true);
                    if (openCount == LJUIDataBox.Instance.CurDrawCount)
                    {
                        ShowAgainTenBtn();
                    }
                }
                else
                {
                    // Otherwise the index is published for the pick request, the event is sent,
                    // and the slot waits in openQueue until SetData receives the confirmation.
                    LJUIDataBox.Instance.PickUpIndex = itemIndex;
                    SendMessage(PickUpOneClickEvent);
                    openQueue.Add(itemIndex);
                }
            }

        }

        /// <summary>
        /// Opens one multi-layout box: plays the type's open clip and effect, reveals the item,
        /// counts it, plays the sound and checks for a new hero. An already open box is ignored, so
        /// repeated calls do no harm.
        /// </summary>
        private void OpenBox(BoxUIItem boxItem, bool isShowHero = true)
        {
            if (boxItem.IsOpen)
                return;
            if (boxItem.sAnimTran != null && boxItem.gAnimTran != null)
            {
                //动画
                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold
                    || LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    // Gold and Soul play goldopen and Silver plays metalopen; other types, such as
                    // Activity, play no open clip but still get the silver effect below.
                    PlayAnimation(boxItem.gAnimTran, "goldopen");
                }
                else if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSilver)
                {
                    PlayAnimation(boxItem.sAnimTran, "metalopen");
                }

                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold
                    || LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    if (boxItem.GoldEffectTran != null)
                    {
                        UIUtils.SetActive(boxItem.GoldEffectTran.gameObject, true);
                    }
                    if (boxItem.SilverEffectTran != null)
                    {
                        UIUtils.SetActive(boxItem.SilverEffectTran.gameObject, false);
                    }
                }
                else
                {
                    if (boxItem.GoldEffectTran != null)
                    {
                        UIUtils.SetActive(boxItem.GoldEffectTran.gameObject, false);
                    }
                    if (boxItem.SilverEffectTran != null)
                    {
                        UIUtils.SetActive(boxItem.SilverEffectTran.gameObject, true);
                    }
                }


            }
            boxItem.Show();
            boxItem.IsOpen = true;
            openCount++;
            // Only in pick-one mode: when the last box opens, e.g. the 10th of 10, the redraw
            // button is scheduled after animTime. The timed path shows it from OpenNextBox
            // instead.
            if (LJUIDataBoxUI.Instance.IsPickOne && openCount == LJUIDataBox.Instance.CurDrawCount)
            {
                LJBhvDelaySystem.Instance.DelayTime(ShowAgainTenBtn, LJUIDataBox.Instance.animTime);
                UIUtils.SetActive(tipsTran.gameObject, false);
                openAllBtn.Visible = false;
            }
            //声音
            if (openSound != null)
            {
                openSound.Play();
            }
            // isShowHero false is used for boxes restored as already opened, so they raise no
            // popup.
            CheckNewHero(boxItem,isShowHero);
        }
      
        /// <summary>
        /// Runs when the new-hero panel closes: resumes the auto-open timer, shows hero fragments
        /// if the hero was converted, and moves the panel back.
        /// </summary>
        private void OnHeroShowClose( object obj)
        {
            if (timerId != -1)
            {
                ResumeTimer(timerId);
            }
            if (changeBoxItem != null)
            {
                if (LJUIDataGainNewHero.Instance.IsChangeToHeroFrag)
                {
                    if (LJUIDataGainNewHero.Instance.ChangeFragHeroIds != null)
                    {
                        // When the shown box's hero id is in the converted list, the box switches
                        // to the fragment count, a HeroFrag icon and the quality 3 fragment frame.
                        if (LJUIDataGainNewHero.Instance.ChangeFragHeroIds.Contains(changeBoxItem.boxItem.Id))
                        {
                            changeBoxItem.SetNumber(LJUIDataGainNewHero.Instance.ChangeToHeroFragNum);
                            changeBoxItem.SetIcon(changeBoxItem.boxItem.IconId, LJItemTypeEnum.HeroFrag);
                            changeBoxItem.SetSide(LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.HeroFrag, 3));
                        }
                    }
                }
            }
            cachedTransform.localPosition = oldPos;
            // CheckNewHero subscribes again for each popup, so unsubscribing here keeps it to one
            // call per popup.
            LJUIDataGainNewHero.Instance.OnCloseCB -= OnHeroShowClose;
        }
        
        /// <summary>
        /// Stops any running timers, hides the button and sends the open-all request; IsPickedAll
        /// makes later slot clicks open at once.
        /// </summary>
        private void OnOpenAllBtnClick(object obj)
        {
            //关闭掉定时器
            ClearAllTimer();
            openAllBtn.Visible = false;
            SendMessage(PickUpAllClickEvent);
            LJUIDataBoxUI.Instance.IsPickedAll = true;
        }

        /// <summary>
        /// needOpenItems holds the boxes still to open in the timed run; lastTime is when its final
        /// box was opened.
        /// </summary>
        private List<BoxUIItem> needOpenItems;
        private float lastTime;
        /// <summary>
        /// Called repeatedly by the timer: each call opens the next box, and once all are open it
        /// waits until more than 1 s has passed since the last one before finishing.
        /// </summary>
        private void OpenNextBox(object obj)
        {
            if (openIndex == needOpenItems.Count)
            {
                // Example: the last box opens at t=5.0, so calls at 5.8 and exactly 6.0 do nothing
                // and a call at 6.2 cancels the timer and shows the buttons.
                if (Time.time - lastTime > 1.0f)
                {
                    CancelTimer(timerId);
                    timerId = -1;
                    ShowAgainTenBtn();
                    openAllBtn.Visible = false;
                    UIUtils.SetActive(tipsTran.gameObject, false);
                }
                return;
            }
            // A hero found here pauses this timer through CheckNewHero until the popup closes.
            OpenBox(needOpenItems[openIndex]);
            openIndex++;
            if (openIndex == needOpenItems.Count)
            {
                lastTime = Time.time;
            }
        }

        /// <summary>
        /// Both redraw buttons send the same event; which draw repeats is left to the event's
        /// receiver.
        /// </summary>
        private void OnTenAgainBtnClick(object obj)
        {
            SendMessage(AgainBtnClickEvent);
        }

        private void OnOneAgainBtnClick(object obj)
        {
            SendMessage(AgainBtnClickEvent);
        }

        private void OnOkBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// A null argument is ignored.
        /// </summary>
        private void OnOpenOneBox(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Index 0 marks the single box for the pick request.
            LJUIDataBox.Instance.PickUpIndex = 0;
            SendMessage(PickUpOneClickEvent);
        }


        /// <summary>
        /// Opens the lone box of a one-box draw, only when both animation variants exist and it is
        /// still closed. Unlike OpenBox it does not touch openCount, and it schedules the one-draw
        /// redraw button.
        /// </summary>
        private void PickUpOneBox(bool isShowHero = true)
        {
            if (oneBoxUIItems.sAnimTran != null && !oneBoxUIItems.IsOpen && oneBoxUIItems.gAnimTran != null)
            {

                // Only Gold uses goldopen and the gold effect here; every other type uses the
                // silver ones.
                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                {
                    PlayAnimation(oneBoxUIItems.gAnimTran, "goldopen");
                }
                else
                {
                    PlayAnimation(oneBoxUIItems.sAnimTran, "metalopen");
                }

                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold)
                {
                    if (oneBoxUIItems.GoldEffectTran != null)
                    {
                        UIUtils.SetActive(oneBoxUIItems.GoldEffectTran.gameObject, true);
                    }
                    if (oneBoxUIItems.SilverEffectTran != null)
                    {
                        UIUtils.SetActive(oneBoxUIItems.SilverEffectTran.gameObject, false);
                    }
                }
                else
                {
                    if (oneBoxUIItems.SilverEffectTran != null)
                    {
                        UIUtils.SetActive(oneBoxUIItems.SilverEffectTran.gameObject, true);
                    }
                    if (oneBoxUIItems.GoldEffectTran != null)
                    {
                        UIUtils.SetActive(oneBoxUIItems.GoldEffectTran.gameObject, false);
                    }
                }

                oneBoxUIItems.Show();
                oneBoxUIItems.IsOpen = true;
                // The redraw and close buttons appear after animTime, once the open animation has
                // played.
                LJBhvDelaySystem.Instance.DelayTime(ShowAgainOneBtn, LJUIDataBox.Instance.animTime);
                UIUtils.SetActive(tipsTran.gameObject, false);

                if (openSound != null)
                {
                    openSound.Play();
                }

                CheckNewHero(oneBoxUIItems,isShowHero);
            }
        }

        /// <summary>
        /// Reveals the one-draw redraw button together with the close button.
        /// </summary>
        private void ShowAgainOneBtn()
        {
            againOneBtn.Visible = true;
            okBtn.Visible = true;
        }

        /// <summary>
        /// Reveals the ten-draw redraw button together with the close button.
        /// </summary>
        private void ShowAgainTenBtn()
        {
            againTenBtn.Visible = true;
            okBtn.Visible = true;
        }

        /// <summary>
        /// Raises the new-hero panel when an opened box drops a hero and popups are allowed; boxes
        /// without item data are skipped.
        /// </summary>
        private void CheckNewHero(BoxUIItem boxItem, bool isShowHero = true)
        {
            if (boxItem.boxItem == null)
            {
                return;
            }
            if (isShowHero && boxItem.boxItem.DropType == LJDropDownEnum.Hero)
            {
                LJUIDataGainNewHero.Instance.OnCloseCB += OnHeroShowClose;
                LJUIDataGainNewHero.Instance.HeroId = boxItem.boxItem.Id;
                LJUIDataGainNewHero.Instance.IsFromBox = true;
                if (timerId != -1)
                {
                    // The timed opening is paused so no further box opens while the popup is
                    // shown.
                    PauseTimer(timerId);
                }
                LJGame.Instance.SendMessage(this, MsgTarget.UI, 
                                                   new LJMsgUIShow(LJUIGlobal.IdUIGainNewHero,
                                                                   new LJMsgUIShow.MsgArg
                                                                       {
                                                                           IsModel = false,
                                                                           IsCloseAuto = false
                                                                       }));
                changeBoxItem = boxItem;
                // The panel is moved far out of view instead of hidden; SetData or OnHeroShowClose
                // brings it back.
                cachedTransform.localPosition = new Vector3(1000, 1000, 1000);
            }
        }

        /// <summary>
        /// Widgets and state of one box. Names starting with g belong to the gold variant and those
        /// starting with s to the silver one, and the current box type picks which set is written.
        /// </summary>
        private class BoxUIItem
        {
            //组件
            public GameObject gobjPlunderChip;
            public LJUIImage gimgPlunderChip1;
            public LJUIImage gimgPlunderChip2;
            public LJUIImage gimgPlunderChip3;
            public LJUIImage gimgPlunderChip4;
            public LJUIImage gimgPlunderChip5;

            public GameObject sobjPlunderChip;
            public LJUIImage simgPlunderChip1;
            public LJUIImage simgPlunderChip2;
            public LJUIImage simgPlunderChip3;
            public LJUIImage simgPlunderChip4;
            public LJUIImage simgPlunderChip5;

            public LJUIImage sIcon { get; set; }

            public LJUIButton Btn { get; set; }

            public LJUILabel Name { get; set; }

            public LJUIImage sSide { get; set; }

            public LJUIImage sfragImage { get; set; }

            public LJUIImage gfragImage { get; set; }

            public LJUILabel sNum { get; set; }

            public LJUIImage gIcon { get; set; }

            public LJUILabel gName { get; set; }

            public LJUIImage gSide { get; set; }

            public LJUILabel gNum { get; set; }

            //变量
            public Transform gAnimTran { get; set; }
            public Transform sAnimTran { get; set; }
            /// <summary>
            /// True once the box is opened; it blocks repeat openings and gates the delayed name
            /// display.
            /// </summary>
            public bool IsOpen { get; set; }
            public Transform GoldEffectTran { get; set; }
            public Transform SilverEffectTran { get; set; }

            /// <summary>
            /// 记录打开的卡片信息
            /// </summary>
            public BoxItemUIData boxItem { get; set; }

            //方法
            public void SetPlunderChip(bool glod, int nPos)
            {
            }

            /// <summary>
            /// Hides the icons, numbers and name of both variants; side frames and fragment markers
            /// are left as they are.
            /// </summary>
            public void Hide()
            {
                if (sIcon != null)
                {
                    sIcon.SetVisible(false);
                }
                if (sNum != null)
                {
                    sNum.SetVisible(false);
                }
                if (Name != null)
                {
                    Name.SetVisible(false);
                }
                if (gIcon != null)
                {
                    gIcon.SetVisible(false);
                }
                if (gNum != null)
                {
                    gNum.SetVisible(false);
                }
                
            }

            /// <summary>
            /// Icons and numbers appear at once, while the name appears only after animTime so it
            /// follows the open animation.
            /// </summary>
            public void Show()
            {
                if (sIcon != null)
                {
                    sIcon.SetVisible(true);
                }
                if (sNum != null)
                {
                    sNum.SetVisible(true);
                }
                if (Name != null)
                {
                    LJBhvDelaySystem.Instance.DelayTime(ShowName, LJUIDataBox.Instance.animTime);                    
                }
                if (gIcon != null)
                {
                    gIcon.SetVisible(true);
                }
                if (gNum != null)
                {
                    gNum.SetVisible(true);
                }
               
            }

            /// <summary>
            /// Runs delayed; the IsOpen check keeps the name hidden if the box was reset to closed
            /// in the meantime.
            /// </summary>
            public void ShowName()
            {
                if (IsOpen)
                    Name.SetVisible(true);
            }

            /// <summary>
            /// Frag and HeroFrag items show the fragment marker; Gold and Soul write into the gold
            /// widgets and all other types into the silver ones.
            /// </summary>
            public void SetIcon(int id, LJItemTypeEnum type)
            {
                bool isFrag = type == LJItemTypeEnum.Frag || type == LJItemTypeEnum.HeroFrag;
                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold
                    || LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    gIcon.SetIcon(id);
                    if (isFrag)
                    {
                        gfragImage.SetVisible(true);
                    }
                    else
                    {
                        gfragImage.SetVisible(false);
                    }
                }
                else
                {
                    
                    sIcon.SetIcon(id);
                    if (isFrag)
                    {
                        sfragImage.SetVisible(true);
                    }
                    else
                    {
                        sfragImage.SetVisible(false);
                    }
                }
            }

            /// <summary>
            /// A count of 1 clears both labels, e.g. 1 shows nothing and 5 shows "5" in the
            /// variant's label, so both gNum and sNum must be bound.
            /// </summary>
            public void SetNumber(int num)
            {
                //金币硬编码兼容抽奖只有一次的情况
                if (num == 1)
                {
                    gNum.SetText(string.Empty);
                    sNum.SetText(string.Empty);
                    return;
                }
                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold ||
                    LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    gNum.SetText(num.ToString());
                }
                else
                {
                    sNum.SetText(num.ToString());
                }
            }

            /// <summary>
            /// Sets the quality frame sprite on the gold variant for Gold and Soul, and on the
            /// silver variant otherwise.
            /// </summary>
            public void SetSide(string spName)
            {
                if (LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxGold ||
                    LJUIDataBox.Instance.CurDrawBox == LJDtBox.LJBoxTypeEnum.BoxSoul)
                {
                    gSide.SetSpriteByName(spName);
                }
                else
                {
                    sSide.SetSpriteByName(spName);
                }
            }


        }
    }
}
