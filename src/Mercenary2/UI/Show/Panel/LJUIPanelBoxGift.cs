/*
 * Shows the star-count gift boxes for the current map and lets the player claim them. IntialValues
 * binds the widgets, then queries award data and registers for player-data changes. The query
 * callback stores the per-map gift table, fills either the three general boxes or the single elite
 * box by map type, and then marks the panel initialized. Claim buttons send a gift-get operation,
 * and a later gift-get result on player data switches the matching box to its received state.
 * Holding a reward icon opens a shared tips panel, which OnUpdate hides once holds stop arriving
 * for 0.3 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// IntialValues must bind the widgets before any data arrives. Destroy unregisters the change
    /// handler and releases the wrappers, but it only sets delayDestroy and returns while
    /// isScaleDone is false.
    /// </summary>
    public class LJUIPanelBoxGift : LJUIPanel
    {
        public LJMapTypeEnum GiftType=LJMapTypeEnum.Common;
        /// <summary>
        /// Wrappers 1 to 3 are the general-map boxes, with three reward slots each. The elite
        /// wrapper is one box with four slots.
        /// </summary>
        private GiftWrapper _giftWrapper1 = new GiftWrapper();
        private GiftWrapper _giftWrapper2 = new GiftWrapper();
        private GiftWrapper _giftWrapper3 = new GiftWrapper();
        private GiftWrapper _EliteGiftWrapper = new GiftWrapper();
        private GameObject _go;
        /// <summary>
        /// Each point image is shown only when its box needs exactly the star count in the field
        /// name; for example, _imagePoint7 appears only when the first box needs 7 stars.
        /// </summary>
        private LJUIImage _imagePoint6;
        private LJUIImage _imagePoint7;
        private LJUIImage _imagePoint12;
        private LJUIImage _imagePoint14;
        private LJUIImage _imagePoint18;
        private LJUIImage _imagePoint21;
        private GameObject _elitego;
        /// <summary>
        /// False until FillData has run, and false again once Destroy starts, so OnDataChange
        /// ignores results outside that window.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// Keyed by the current map id as a string. The list entry at position giftIndex - 1 is the
        /// drop string handed to GetDropItems for that box.
        /// </summary>
        public Dictionary<string,List<string>> StarGift;
        public LJUIPanelBoxGift(int id)
            : base(id)
        { }

        public override void IntialValues()
        {
            // i carries across all four loops so slot names keep counting: general boxes get slots
            // 1-3, 4-6 and 7-9, and the elite box gets 10-13.
            int i = 0;
            int gridCount = 3;

            // Both roots start hidden; FillData later shows only the one that matches the map
            // type.
            _go = FindChild("LJUIAward", cachedTransform, false).gameObject;
            NGUITools.SetActive(_go, false);
            _elitego = FindChild("LJUIEliteAward", cachedTransform, false).gameObject;
            NGUITools.SetActive(_elitego, false);

            //常规奖励1
            _giftWrapper1.GoGray = FindChild("LJUIGray1", cachedTransform, false).gameObject;
            _imagePoint6 =FindWidget<LJUIImage>("LJUIPanePoint1", null, true);
            _imagePoint7 =FindWidget<LJUIImage>("LJUIPanePoint7", null, true);
            _giftWrapper1.ImgGeted = FindWidget<LJUIImage>("LJUIImageGet1", null, true);
            _giftWrapper1.BtnGet = FindWidget<LJUIButton>("LJUIButtonGet1", null, true);
            _giftWrapper1.BtnGet.AddMsgHandler(OnClickGetBtn);
            // userData is the claim index that OnClickGetBtn converts into GiftIndex.
            _giftWrapper1.BtnGet.userData = "1";
            for (int index = 0; index < gridCount; index++)
            {
                i++;
                DropItem item = new DropItem();
                item.Go = FindChild("LJUIButtonAward"+i, cachedTransform, false).gameObject;
                item.IconPhoto = FindWidget<LJUIImage>("LJUIImageAwardIcon"+i, null, true);
                item.IconQuality = FindWidget<LJUIImage>("LJUIImageAwardSide" + i, null, true);
                item.IconFrag = FindWidget<LJUIImage>("LJUIImageChipIcon" + i, null, true);
                item.LabelDropCount = FindWidget<LJUILabel>("LJUILabelAwardNum" + i, null, true);
                item.BtnIcon = FindWidget<LJUIButton>("LJUIButtonAward" + i, null, true);
                // BothClick_Hold makes the icon report hold states, which OnIconClick needs before
                // it shows tips.
                item.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                item.BtnIcon.AddMsgHandler(OnIconClick);
                _giftWrapper1.Items.Add(item);
            }

            //常规奖励2
            _giftWrapper2.GoGray = FindChild("LJUIGray2", cachedTransform, false).gameObject;
            _imagePoint12 = FindWidget<LJUIImage>("LJUIPanePoint2", null, true);
            _imagePoint14 = FindWidget<LJUIImage>("LJUIPanePoint14", null, true);
            _giftWrapper2.ImgGeted = FindWidget<LJUIImage>("LJUIImageGet2", null, true);
            _giftWrapper2.BtnGet = FindWidget<LJUIButton>("LJUIButtonGet2", null, true);
            _giftWrapper2.BtnGet.AddMsgHandler(OnClickGetBtn);
            _giftWrapper2.BtnGet.userData = "2";
            for (int index = 0; index < gridCount; index++)
            {
                i++;
                DropItem item = new DropItem();
                item.Go = FindChild("LJUIButtonAward" + i, cachedTransform, false).gameObject;
                item.IconPhoto = FindWidget<LJUIImage>("LJUIImageAwardIcon" + i, null, true);
                item.IconQuality = FindWidget<LJUIImage>("LJUIImageAwardSide" + i, null, true);
                item.IconFrag = FindWidget<LJUIImage>("LJUIImageChipIcon" + i, null, true);
                item.LabelDropCount = FindWidget<LJUILabel>("LJUILabelAwardNum" + i, null, true);
                item.BtnIcon = FindWidget<LJUIButton>("LJUIButtonAward" + i, null, true);
                item.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                item.BtnIcon.AddMsgHandler(OnIconClick);
                _giftWrapper2.Items.Add(item);
            }

            //常规奖励3
            _giftWrapper3.GoGray = FindChild("LJUIGray3", cachedTransform, false).gameObject;
            _imagePoint18 = FindWidget<LJUIImage>("LJUIPanePoint4", null, true);
            _imagePoint21 = FindWidget<LJUIImage>("LJUIPanePoint3", null, true);
            _giftWrapper3.ImgGeted = FindWidget<LJUIImage>("LJUIImageGet3", null, true);
            _giftWrapper3.BtnGet = FindWidget<LJUIButton>("LJUIButtonGet3", null, true);
            _giftWrapper3.BtnGet.AddMsgHandler(OnClickGetBtn);
            _giftWrapper3.BtnGet.userData = "3";
            for (int index = 0; index < gridCount; index++)
            {
                i++;
                DropItem item = new DropItem();
                item.Go = FindChild("LJUIButtonAward" + i, cachedTransform, false).gameObject;
                item.IconPhoto = FindWidget<LJUIImage>("LJUIImageAwardIcon" + i, null, true);
                item.IconQuality = FindWidget<LJUIImage>("LJUIImageAwardSide" + i, null, true);
                item.IconFrag = FindWidget<LJUIImage>("LJUIImageChipIcon" + i, null, true);
                item.LabelDropCount = FindWidget<LJUILabel>("LJUILabelAwardNum" + i, null, true);
                item.BtnIcon = FindWidget<LJUIButton>("LJUIButtonAward" + i, null, true);
                item.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                item.BtnIcon.AddMsgHandler(OnIconClick);
                _giftWrapper3.Items.Add(item);
            }

            //精英奖励
            _EliteGiftWrapper.GoGray = FindChild("LJUIGray4", cachedTransform, false).gameObject;
            _EliteGiftWrapper.ImgGeted = FindWidget<LJUIImage>("LJUIImageGet4", null, true);
            _EliteGiftWrapper.BtnGet = FindWidget<LJUIButton>("LJUIButtonGet4", null, true);
            _EliteGiftWrapper.BtnGet.AddMsgHandler(OnClickGetBtn);
            // The elite box claims as index 1, the same as the first general box; OnDataChange
            // tells them apart only by the current map type.
            _EliteGiftWrapper.BtnGet.userData = "1";
            for (int index = 0; index < 4; index++)
            {
                i++;
                DropItem item = new DropItem();
                item.Go = FindChild("LJUIButtonAward" + i, cachedTransform, false).gameObject;
                item.IconPhoto = FindWidget<LJUIImage>("LJUIImageAwardIcon" + i, null, true);
                item.IconQuality = FindWidget<LJUIImage>("LJUIImageAwardSide" + i, null, true);
                item.IconFrag = FindWidget<LJUIImage>("LJUIImageChipIcon" + i, null, true);
                item.LabelDropCount = FindWidget<LJUILabel>("LJUILabelAwardNum" + i, null, true);
                item.BtnIcon = FindWidget<LJUIButton>("LJUIButtonAward" + i, null, true);
                item.BtnIcon.SetOPType(LJUIButton.OperateType.BothClick_Hold);
                item.BtnIcon.AddMsgHandler(OnIconClick);
                _EliteGiftWrapper.Items.Add(item);
            }

            // The award query answers through OnDataQuery, and that callback, not this method,
            // fills the boxes.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAward, OnDataQuery, new LJDtQueryParam[] { new LJDtAward.QPBoxGift() }));
            // Destroy removes this handler only when it runs past its deferral check.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }
        /// <summary>
        /// Server time of the latest hold event on a reward icon; OnUpdate measures the tip's
        /// lifetime from it.
        /// </summary>
        DateTime time;
        public override void OnUpdate()
        {
            if (LJUIDataSign.Instance.TipsShow)
            {
                // Every hold callback refreshes time, so the tip stays open while the icon is
                // held. If the last hold arrives at t, the tip hides on the first update after t +
                // 0.3 s.
                if ((LJTime.ServerTime - time).TotalSeconds > 0.3f)
                {
                    LJUIDataSign.Instance.TipsShow = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
                }
            }
        }
        public override void Destroy()
        {
            // Cleared before the deferral check, so data changes are ignored even while
            // destruction is waiting.
            _isInit = false;
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // Unregistering first means no change callback can reach the wrappers after they are
            // nulled below.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            _go = null;
            if (_giftWrapper1 != null)
            { _giftWrapper1.Release(); _giftWrapper1 = null; }
            if (_giftWrapper2 != null)
            { _giftWrapper2.Release(); _giftWrapper2 = null; }
            if (_giftWrapper3 != null)
            { _giftWrapper3.Release(); _giftWrapper3 = null; }
            if(_EliteGiftWrapper!=null)
            {_EliteGiftWrapper.Release();_EliteGiftWrapper=null;}
            if (_imagePoint6 != null)
            { _imagePoint6.Destroy(); _imagePoint6 = null; }
            if (_imagePoint7 != null)
            { _imagePoint7.Destroy(); _imagePoint7 = null; }
            if (_imagePoint12 != null)
            { _imagePoint12.Destroy(); _imagePoint12 = null; }
            if (_imagePoint14 != null)
            { _imagePoint14.Destroy(); _imagePoint14 = null; }
            if (_imagePoint18 != null)
            { _imagePoint18.Destroy(); _imagePoint18 = null; }
            if (_imagePoint21 != null)
            { _imagePoint21.Destroy(); _imagePoint21 = null; }
            base.Destroy();
        }
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Results that arrive before the first fill are dropped, because the wrappers hold no
            // gift state yet.
            if(!_isInit){return;}
            if (data is LJDtPlayerMe)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    if (param is LJDtPlayerMe.OPStarGiftGetRes)
                    {
                        LJDtPlayerMe.OPStarGiftGetRes change = param as LJDtPlayerMe.OPStarGiftGetRes;
                        // On a General map, indexes 1-3 update the matching box; on an Elite map,
                        // only index 1 updates the elite box. Other map types or indexes change no
                        // widget, but the message below still shows for each gift-get result in
                        // the batch.
                        if(LJMapManager.Instance._mapType==LJMapType.General){
                        if (change.GiftIndex == 1)
                        {
                            _giftWrapper1.SetReward();
                        }
                        if (change.GiftIndex == 2)
                        {
                            _giftWrapper2.SetReward();
                        }
                        if (change.GiftIndex == 3)
                        {
                            _giftWrapper3.SetReward();
                        }
                        }
                        if(LJMapManager.Instance._mapType== LJMapType.Elite)
                        {
                            if (change.GiftIndex == 1)
                            {
                                _EliteGiftWrapper.SetReward();
                            }
                        }
                        LJUIUtils.Instance.ShowUIErrorInfo(64, string.Empty);
                    }
                }
            }
        }
        public void OnDataQuery(LJData data)
        {
            // A null or non-award result is ignored, and the panel stays uninitialized.
            if (data != null && data is LJDtAward)
            {
                LJDtAward datamail = data as LJDtAward;
                this.StarGift = datamail.AwardInfo.PveStarGift;
                FillData();
            }
         }
        private void FillData()
        {
            // Map types other than General and Elite leave both roots hidden, yet _isInit still
            // becomes true.
            if (LJMapManager.Instance._mapType == LJMapType.General)
            {
                FillNormalizeGift();
            }
            if (LJMapManager.Instance._mapType == LJMapType.Elite)
            {
                FillEliteGift();
            }
            _isInit = true;
        }
        private void FillNormalizeGift()
        {
            NGUITools.SetActive(_go, true);
            NGUITools.SetActive(_elitego, false);
            // Every slot is hidden first, so a box with fewer drops than slots shows no leftover
            // rewards from an earlier fill.
            _giftWrapper1.Clear(); 
            _giftWrapper2.Clear(); 
            _giftWrapper3.Clear(); 

            LJUIDataMap.StarGiftTab starGitTab1 = LJUIDataMap.Instance.StarGiftTab1;
            if (starGitTab1 != null)
            {
                int starNum = starGitTab1.GiftStar;//星数

                // Example: a GiftStar of 6 shows _imagePoint6 and hides _imagePoint7. Any other
                // value hides both.
                _imagePoint6.SetVisible(starNum == 6);
                _imagePoint7.SetVisible(starNum == 7);

                int dropId = starGitTab1.GiftDropId;
                _giftWrapper1.FillData(1, starNum, dropId, StarGift);
            }


            LJUIDataMap. StarGiftTab starGitTab2 = LJUIDataMap.Instance.StarGiftTab2;
            if (starGitTab2 != null)
            {
                //奖励星数
                int starNum = starGitTab2.GiftStar;

                // The second box checks against 12 and 14 the same way.
                _imagePoint12.SetVisible(starNum == 12);
                _imagePoint14.SetVisible(starNum == 14);


                int dropId = starGitTab2.GiftDropId;
                _giftWrapper2.FillData(2, starNum, dropId, StarGift);
            }


            LJUIDataMap.StarGiftTab starGitTab3 = LJUIDataMap.Instance.StarGiftTab3;
            if (starGitTab3 != null)
            {
                //奖励星数
                int starNum = starGitTab3.GiftStar;

                // The third box checks against 18 and 21 the same way.
                _imagePoint18.SetVisible(starNum == 18);
                _imagePoint21.SetVisible(starNum == 21);


                int dropId = starGitTab3.GiftDropId;
                _giftWrapper3.FillData(3, starNum, dropId, StarGift);
            }
        }
        private void FillEliteGift()
        {
            NGUITools.SetActive(_go, false);
            NGUITools.SetActive(_elitego, true);
            _EliteGiftWrapper.Clear();
            // The elite box reads its star count and drop id from the first star-gift tab, and
            // claims as index 1.
            LJUIDataMap.StarGiftTab starGitTab1 = LJUIDataMap.Instance.StarGiftTab1;
            if (starGitTab1 != null)
            {
                int starNum = starGitTab1.GiftStar;//星数
                
                int dropId = starGitTab1.GiftDropId;
                // The elite box reuses the third general box's point images: _imagePoint18 is
                // always shown, and _imagePoint21 only when the box needs 21 stars.
                _imagePoint18.SetVisible(true);
                _imagePoint21.SetVisible(starNum == 21);
                _EliteGiftWrapper.FillData(1, starNum, dropId, StarGift);
            }
        }
        private void OnClickGetBtn(object data)
        {
            LJUIButton button = data as LJUIButton;
            // userData was set to "1", "2" or "3" in IntialValues.
            int giftIndex = Convert.ToInt32(button.userData);
            //发送领取消息
            LJDtPlayerMe.OPStarGiftGet op = new LJDtPlayerMe.OPStarGiftGet();
            // The claim names the current map. Box widgets change here not at all; they change
            // only when OnDataChange sees an OPStarGiftGetRes.
            op.MapId = LJMapManager.Instance.GetCurMapId();
            op.GiftIndex = giftIndex;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
        }
        private void OnIconClick(object obj)
        {
            LJUIButton button = obj as LJUIButton;
            // Currency rewards carry "0" from DropItem.FillData, so they never open tips.
            int index = int.Parse(button.userData);
            if (index == 0)
            {
                return;
            }
            // Plain clicks are ignored. A hold always refreshes the timer, and it fills the shared
            // tip data and opens the tips panel only if no tip is already open.
            if (button.GetButtonState() == LJUIButton.OperateType.Hold)
            {
                time = LJTime.ServerTime;
                if (!LJUIDataSign.Instance.TipsShow)
                {
                    LJUIDataSign.Instance.TipsShow = true;
                    LJUIDataSign.Instance.itemKey = button.userData;
                    // The tip data stores the icon's world position and size, plus its screen
                    // position computed relative to this panel's transform.
                    LJUIDataSign.Instance.TipsPosition = button.cachedTransform.position;
                    LJUIDataSign.Instance.IconSize = (Vector2)NGUIMath.CalculateRelativeWidgetBounds(button.cachedTransform).size;
                    LJUIDataSign.Instance.IconScreenPosition = UIUtils.ConvertLocationToScreen(cachedTransform, LJUIDataSign.Instance.TipsPosition, false);
                    LJUIDataMap.Instance.showTips = tipsType.FightTips;
                    LJUIDataSign.Instance.ShowCanEquipHeros = false;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISignTips, false, false, false, null);
                }
            }
        }

        /// <summary>
        /// One reward slot: an icon, a quality frame, a fragment marker and a count label, all
        /// bound by slot number in IntialValues.
        /// </summary>
        class DropItem
        {
            public GameObject Go;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage IconFrag;
            public LJUILabel LabelDropCount;
            /// <summary>
            /// userData holds the item id for item drops and "0" for currency-like drops;
            /// OnIconClick uses it as the tip key.
            /// </summary>
            public LJUIButton BtnIcon;//用户显示可放大的图片


            public void FillData(LJUIUtils.LJDropItem dropItem)
            {
                UIUtils.SetActive(Go, true);
               
                // These currency-like types get userData "0" so OnIconClick skips them. Every
                // other drop type stores its item id.
                if(dropItem.DropType == LJDropDownEnum.Diamond || dropItem.DropType == LJDropDownEnum.DragonCoin || dropItem.DropType == LJDropDownEnum.Gold || dropItem.DropType == LJDropDownEnum.RacePoint
                    || dropItem.DropType == LJDropDownEnum.XDL || dropItem.DropType == LJDropDownEnum.CharExp || dropItem.DropType == LJDropDownEnum.Diamond2|| dropItem.DropType == LJDropDownEnum.VipExp)
                {
                    BtnIcon.userData = "0";
                }
                else
                {
                    BtnIcon.userData = dropItem.itemId.ToString();
                }
                
                IconQuality.Visible = true;
                IconPhoto.SetIcon(dropItem.itemIcon);
                IconQuality.SetSpriteByName(dropItem.itemQualityName);
                // The count shows as x plus the number; for example, itemNum 50 gives "x50".
                string dropCountStr = string.Format("x{0}", dropItem.itemNum);
                LabelDropCount.SetText(dropCountStr, 0);

                // The fragment marker is set only for Item drops that have a table entry: shown
                // for Frag and HeroFrag, hidden for other item types. For any other drop, its
                // visibility is left as it was.
                if (dropItem.DropType == LJDropDownEnum.Item)
                {
                    int itemId = dropItem.itemId;
                    LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(itemId);
                    if (itemTab != null)
                    {
                        LJItemTypeEnum itemType = (LJItemTypeEnum)itemTab.Type;
                        IconFrag.Visible = (itemType == LJItemTypeEnum.Frag) || (itemType == LJItemTypeEnum.HeroFrag);
                    }
                }
            }
            /// <summary>
            /// Only hides the slot; the icons, label and userData keep their last values until the
            /// next fill.
            /// </summary>
            public void Clear()
            {
                UIUtils.SetActive(Go, false);
            }
            /// <summary>
            /// The images are destroyed, while Go, the label and the button are only dropped.
            /// </summary>
            public void Release()
            {
                Go = null;
                if (IconPhoto != null)
                { IconPhoto.Destroy(); IconPhoto = null; }
                if (IconQuality != null)
                { IconQuality.Destroy(); IconQuality = null; }
                if (IconFrag != null)
                { IconFrag.Destroy(); IconFrag = null; }
                LabelDropCount = null;
                BtnIcon = null;
            }
        }

        /// <summary>
        /// One claimable box. Its gray overlay, claim button and received image together show
        /// whether the box is locked, claimable or already received.
        /// </summary>
        class GiftWrapper
        {
            /// <summary>
            /// Set only when FillData finds this box's entry in the gift table.
            /// </summary>
            public int GiftIndex;
            public GameObject GoGray;
            public LJUIImage ImgGeted;
            public LJUIButton BtnGet;
            public List<DropItem> Items = new List<DropItem>();

            public void FillData(int giftIndex, int starCount, int dropId,Dictionary<string,List<string>> StarGift)
            {
                List<LJUIUtils.LJDropItem> itemList = new List<LJUIUtils.LJDropItem>();
                // The gift is found by current map id and then by position giftIndex - 1; for
                // example, giftIndex 3 needs at least three entries for that map. If the table,
                // the map key or the entry is missing, the method logs and returns. The slots stay
                // hidden and the button state stays as it was.
                if (StarGift != null)
                {
                    int curmapid = LJMapManager.Instance.GetCurMapId();
                    if (StarGift.ContainsKey(LJMapManager.Instance.GetCurMapId().ToString()))
                    {
                        if (StarGift[LJMapManager.Instance.GetCurMapId().ToString()].Count > giftIndex - 1)
                        {
                            itemList = LJUIUtils.Instance.GetDropItems(StarGift[LJMapManager.Instance.GetCurMapId().ToString()][giftIndex - 1]);
                        }
                        else
                        {
                            Debug.LogError("Start Error server send client gift is null");
                            return;
                        }
                    }
                    else
                    {
                        Debug.LogError("Start Error server send client gift is null");
                        return;
                    }
                }
                else
                {
                    Debug.LogError("Start Error server send client gift is null");
                    return;
                
                }
                GiftIndex = giftIndex;
                // Drops fill slots in order. A fourth drop fills slot 3 only in wrappers that have
                // one, and drops past the fourth are never shown, so a general box with four drops
                // shows only the first three.
                for (int i = 0; i < itemList.Count; i++)
                {
                    LJUIUtils.LJDropItem item = itemList[i];
                    if (i == 0)
                    {
                        Items[0].FillData(item);
                    }
                    if (i == 1)
                    {
                        Items[1].FillData(item);
                    }
                    if (i == 2)
                    {
                        Items[2].FillData(item);
                    }
                    if ((i == 3)&&Items.Count > 3&&Items[3]!=null)
                    {
                        Items[3].FillData(item);
                    }
                }
                // A received box shows the received image. Otherwise the claim button appears when
                // the gift can be claimed, and the gray overlay appears when it cannot.
                if (LJUIDataMap.Instance.IsAlreadyGetGift(giftIndex))
                {
                    SetReward();
                }
                else
                {
                    bool isActive = LJUIDataMap.Instance.IsCanGetGift(giftIndex);
                    BtnGet.Visible = isActive;
                    NGUITools.SetActive(GoGray, !isActive);
                }
            }
            /// <summary>
            /// The received state: no overlay, no claim button, and the received image shown. It is
            /// reached both while filling and when a claim result arrives.
            /// </summary>
            public void SetReward()
            {
                NGUITools.SetActive(GoGray, false);
                BtnGet.Visible = false;
                ImgGeted.Visible = true;
            }

            /// <summary>
            /// Hides every slot, without touching the overlay, the claim button or the received
            /// image.
            /// </summary>
            public void Clear()
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Clear();
                }
            }
            /// <summary>
            /// Items becomes null, so the wrapper cannot be filled or cleared again afterwards.
            /// </summary>
            public void Release()
            {
                GoGray = null;
                BtnGet = null;
                if (ImgGeted != null)
                { ImgGeted.Destroy(); ImgGeted = null; }
                if (Items != null)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        Items[i].Release();
                        Items[i] = null;
                    }
                    Items.Clear(); Items = null;
                }
            }
        }
    }
}
