/*
 * Builds the victory screen shown after a plunder fight and fills it with the loot from the
 * plunder data. Widgets are found once in IntialValues and grouped into two lists of
 * DropEquipWrapper slots: five material slots and six drop slots. Item and equipment configs are
 * queried at init, while player and plunder data are queried on each Show; OnDataQuery keeps
 * whatever arrives and redraws only once all four are held. A plunder change notice triggers a new
 * plunder query, which redraws through the same callback. Button clicks store tooltip details in
 * LJUIDataSign and raise string events for listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Panel state lives in the wrapper lists and cached data objects; _isInit stays false until
    /// the first full fill, which holds back base.OnUpdate until then.
    /// </summary>
    public class LJUIPanelPlunderSucceed : LJUIPanel
    {
        /// <summary>
        /// Holds the widgets of one loot slot so it can be filled, hidden and released together;
        /// material slots and drop slots share this type but material slots leave TrsIcon and
        /// IconFrag unset.
        /// </summary>
        private class DropEquipWrapper
        {
            public int EquipId;
            public GameObject Go;
            public Transform TrsIcon;
            public LJUILabel LabelDropCount;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage IconFrag;

            public GameObject objPlunderChip;
            public LJUIImage imgPlunderChip1;
            public LJUIImage imgPlunderChip2;
            public LJUIImage imgPlunderChip3;
            public LJUIImage imgPlunderChip4;
            public LJUIImage imgPlunderChip5;

            void SetPlunderChip(int nPos)
            {
            }

            /// <summary>
            /// Shows the slot and writes count, icon and quality frame. Each widget is
            /// null-checked, so a slot missing some children still fills the rest. EquipId is kept
            /// for the tooltip lookup in the click handlers.
            /// </summary>
            public void FillData(int equipId, int equipIconId, int equipQuality, int dropCount, LJItemTypeEnum itemType, int PlunderChipPos)
            {
                EquipId = equipId;
                if (Go != null) UIUtils.SetActive(Go, true);
                if (LabelDropCount != null) LabelDropCount.SetText(dropCount.ToString());
                if (IconPhoto != null) IconPhoto.SetIcon(equipIconId);
                string bIconByQuality = LJUIUtils.Instance.GetItemBIconByQuality(itemType, (byte)equipQuality);
                if (IconQuality != null) IconQuality.SetSpriteByName(bIconByQuality);
                if (IconFrag != null)
                {
                    // The fragment badge shows only for the three fragment-like item types, and is
                    // turned off for all others, so a reused slot does not keep a stale badge.
                    IconFrag.Visible = itemType == LJItemTypeEnum.HeroFrag || itemType == LJItemTypeEnum.Frag || itemType == LJItemTypeEnum.ExclusiveMaterialChip;
                }
                SetPlunderChip(PlunderChipPos);
            }

            /// <summary>
            /// Only hides the slot root; labels and icons keep their old values until the next
            /// FillData.
            /// </summary>
            public void Clear()
            {
                UIUtils.SetActive(Go, false);
            }

            /// <summary>
            /// Destroys the image widgets this slot owns and drops the other references. Go and the
            /// plain transforms are only set to null, not destroyed.
            /// </summary>
            public void Release()
            {
                Go = null;
                TrsIcon = null;
                LabelDropCount = null;
                if (IconPhoto != null)
                {
                    IconPhoto.Destroy();
                    IconPhoto = null;
                }
                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }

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
                objPlunderChip = null;
            }
        }

        /// <summary>
        /// Event names passed to SendMessage by the button handlers; outside listeners match on
        /// these strings.
        /// </summary>
        public const string DataBtnEvent = "DataBtnEvent";
        public const string RepeatBtnEvent = "RepeatBtnEvent";
        public const string NextBtnEvent = "NextBtnEvent";
        public const string EquipBtnEvent = "EquipBtnEvent";
        /// <summary>
        /// Slot counts; they must match the numbered children, such as LJUIButtonEquip1..5 and
        /// Item1..6, that the Find loops look up.
        /// </summary>
        private const int MaxMaterialCount = 5;
        private const int MaxDropEquipCount = 6;
        public Transform _goWinEffect;
        private LJUILabel _labelMoney;
        private LJUILabel _labelEngraveStore;
        private LJUIButton _btnData;
        private LJUIButton _btnRestart;
        private LJUIButton _btnQuit;
        private LJUISound _winSound;
        /// <summary>
        /// Index 0 of each list is slot 1 in the widget names, so button userData "3" maps to
        /// element 2.
        /// </summary>
        private List<DropEquipWrapper> _dropEquipWrapperList = new List<DropEquipWrapper>();
        private List<DropEquipWrapper> _dropMaterialWrapperList = new List<DropEquipWrapper>();
        private LJDtPItemCfg _itemCfg;
        private LJDtEquipCfg _equipCfg;
        private LJDtPlayerMe _playerMe;
        private LJDtPlunder _plunderFight;
        private LJShake _shake;
        private float _shakeTimer;
        private float _shakeCount;
        private int _heroLimitLevel;
        private bool _isInit;
        private List<LJGoodsInfo> _GoodsInfos;
        public LJUIPanelPlunderSucceed(int id) : base(id)
        {
        }

        /// <summary>
        /// Runs once to bind widgets and handlers, then requests the two static configs and
        /// subscribes to plunder changes; Destroy removes that subscription.
        /// </summary>
        public override void IntialValues()
        {
            _goWinEffect = this.FindChild("TX_WIN", this.cachedTransform);

            _labelMoney = FindWidget<LJUILabel>("LJUILabelMoney");
            _btnData = FindWidget<LJUIButton>("LJUIButtonData");
            _btnRestart = FindWidget<LJUIButton>("LJUIButtonVideo");
            _btnQuit = FindWidget<LJUIButton>("LJUIButtonContinue");
            _winSound = FindWidget<LJUISound>("LJUIVictorySound");
            _labelEngraveStore = FindWidget<LJUILabel>("LJUILabelEngraveStore");
            _labelEngraveStore.Visible = false;
            FindMaterialWidget();
            FindDropEquipWidget();

            _btnData.AddMsgHandler(OnClickBtnData);
            _btnRestart.AddMsgHandler(OnClickBtnRepeat);
            _btnQuit.AddMsgHandler(OnClickBtnNext);

            // Both config results arrive through OnDataQuery, the same callback as the per-show
            // queries, which is why it tells them apart by type.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlunder, OnDataChange));
        }

        private void FindMaterialWidget()
        {
            // Loops 1 to 5 inclusive so the index matches the numeric suffix of the widget names.
            for (int i = 1; i <= MaxMaterialCount; ++i)
            {
                DropEquipWrapper wrapper = new DropEquipWrapper();
                wrapper.Go = FindChild("LJUIButtonEquip" + i, this.cachedTransform).gameObject;
                LJUIButton btnEquip = FindWidget<LJUIButton>("LJUIButtonEquip" + i);
                // The 1-based index is stored as a string; OnClickMaterial does not read it and
                // always uses slot 0.
                btnEquip.userData = i.ToString();
                btnEquip.AddMsgHandler(OnClickMaterial);
                wrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageIconEquip" + i);
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageEngraveEquip" + i);
                wrapper.LabelDropCount = FindWidget<LJUILabel>("LJUILabelEngraveEquip" + i);
                wrapper.Clear();
                _dropMaterialWrapperList.Add(wrapper);
            }
        }

        private void FindDropEquipWidget()
        {
            // Same pattern as the material loop, but each slot also gets TrsIcon for tooltip
            // placement and IconFrag for the fragment badge.
            for (int i = 1; i <= MaxDropEquipCount; ++i)
            {
                DropEquipWrapper wrapper = new DropEquipWrapper();
                wrapper.Go = FindChild("Item" + i, this.cachedTransform).gameObject;
                wrapper.TrsIcon = FindChild("LJUIEquip" + i, this.cachedTransform);
                LJUIButton btnEquip = FindWidget<LJUIButton>("LJUIButtonEquipIcon" + i);
                // OnClickEquip parses this string back and subtracts 1 to find the wrapper.
                btnEquip.userData = i.ToString();
                btnEquip.AddMsgHandler(OnClickEquip);
                wrapper.IconPhoto = FindWidget<LJUIImage>("LJUIImageEquip" + i);
                wrapper.IconQuality = FindWidget<LJUIImage>("LJUIImageEquipSide" + i);
                wrapper.LabelDropCount = FindWidget<LJUILabel>("LJUILabelEquipSum" + i);
                wrapper.IconFrag = FindWidget<LJUIImage>("LJUIImageChipIcon" + i);
                wrapper.Clear();
                _dropEquipWrapperList.Add(wrapper);
            }
        }

        /// <summary>
        /// Each show asks for fresh player and plunder data; the screen redraws when those replies
        /// reach OnDataQuery with both configs already cached.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg)) return false;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayerMe.QPBase(), new LJDtPlayerMe.QPHero()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, OnDataQuery, new LJDtPlunder.QPExclusiveRob()));

            if (_winSound != null) _winSound.Play();
            return true;
        }

        /// <summary>
        /// Until FillData has run at least once, base update logic is skipped.
        /// </summary>
        public override void OnUpdate()
        {
            if (!_isInit) return;
            base.OnUpdate();
        }

        /// <summary>
        /// _isInit is cleared first so OnUpdate stops even when teardown is deferred.
        /// </summary>
        public override void Destroy()
        {
            _isInit = false;

            // While the scale animation is unfinished, the panel only sets delayDestroy and
            // returns, so nothing is released and the plunder handler stays registered.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            // Unsubscribes the handler added in IntialValues before the wrapper lists are nulled,
            // since OnDataChange leads back to FillData, which reads them.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlunder, OnDataChange));
            _labelMoney = null;
            _labelEngraveStore = null;
            _btnData = null;
            _btnRestart = null;
            _btnQuit = null;
            _winSound = null;

            if (_dropEquipWrapperList != null)
            {
                for (int i = 0; i < _dropEquipWrapperList.Count; i++)
                {
                    _dropEquipWrapperList[i].Release();
                    _dropEquipWrapperList[i] = null;
                }
                _dropEquipWrapperList.Clear();
                _dropEquipWrapperList = null;
            }
            if (_dropMaterialWrapperList != null)
            {
                for (int i = 0; i < _dropMaterialWrapperList.Count; i++)
                {
                    _dropMaterialWrapperList[i].Release();
                    _dropMaterialWrapperList[i] = null;
                }
                _dropMaterialWrapperList.Clear();
                _dropMaterialWrapperList = null;
            }
            _itemCfg = null;
            _equipCfg = null;
            _playerMe = null;
            _plunderFight = null;
            base.Destroy();
        }

        /// <summary>
        /// Hides the win effect while another panel covers this one; SwitchTop shows it again.
        /// </summary>
        public override void SwitchBack()
        {
            NGUITools.SetActiveSelf(_goWinEffect.gameObject, false);
            base.SwitchBack();
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            NGUITools.SetActiveSelf(_goWinEffect.gameObject, true);
        }

        /// <summary>
        /// Caches each reply by its runtime type. A later reply of the same type replaces the
        /// earlier one, so a plunder re-query refreshes the screen with the other three objects
        /// reused.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe) _playerMe = data as LJDtPlayerMe;
            if (data is LJDtPlunder) _plunderFight = data as LJDtPlunder;
            if (data is LJDtPItemCfg) _itemCfg = data as LJDtPItemCfg;
            if (data is LJDtEquipCfg) _equipCfg = data as LJDtEquipCfg;

            // Nothing is drawn until all four are present, whatever order the replies come in.
            if (_playerMe != null
                && _plunderFight != null
                && _itemCfg != null
                && _equipCfg != null) FillData();
        }
        /// <summary>
        /// Every slot is hidden and the money label is reset to "0" first, so a redraw with fewer
        /// goods or no Gold entry leaves no stale values.
        /// </summary>
        private void FillData()
        {
            for (int i = 0; i < _dropEquipWrapperList.Count; i++) { _dropEquipWrapperList[i].Clear(); }
            for (int i = 0; i < _dropMaterialWrapperList.Count; i++) { _dropMaterialWrapperList[i].Clear(); }
            _labelMoney.SetText("0");
            FillMaterialWrapper();
            FillDropEquipWrapper();

            // In auto war during a plunder fight the data button is hidden; nothing here makes it
            // visible again for later fills.
            if(LJUIDataExclusiveEquip.Instance.IsAutoWar && LJUIHelperFight.Instance.FightType == LJFightType.PlunderFight)
            {
                _btnData.Visible = false;
            }
            _isInit = true;
        }

        /// <summary>
        /// Fills at most one material slot, index 0, from the plunder's MaterialChipId; the other
        /// four material slots stay hidden.
        /// </summary>
        private void FillMaterialWrapper()
        {
            _labelEngraveStore.Visible = true;
            // With no goods list or a failed rob, the method returns before any material is shown,
            // and _labelEngraveStore stays visible.
            if (_plunderFight.GoodsInfos == null || !_plunderFight.IsRobSuccess) return;
            int equipId = 0;
            int equipIconId = 0;
            int equipQuality = 0;
            int dropCount = 1;
            LJItemTypeEnum itemType = LJItemTypeEnum.None;
            int PlunderChipPos = 0;

            // MaterialChipId is looked up only in the item config; if it is not found, no slot is
            // filled. dropCount stays 1 because the plunder data carries no count for it.
            LJDtPItemTab tbItem = _itemCfg.GetTab(_plunderFight.MaterialChipId) as LJDtPItemTab;
            if (tbItem != null)
            {
                equipId = tbItem.Id;
                equipIconId = tbItem.IconResId;
                equipQuality = tbItem.Quality;
                // MaterialType 1 maps to ExclusiveMaterial and 2 to ExclusiveMaterialChip; any
                // other value leaves itemType as None.
                if (tbItem.MaterialType == 1)
                    itemType = LJItemTypeEnum.ExclusiveMaterial;
                else if (tbItem.MaterialType == 2)
                    itemType = LJItemTypeEnum.ExclusiveMaterialChip;

                // For type 34 the Params string holds an integer slot position; int.Parse throws
                // FormatException if it holds anything else.
                if (tbItem.Type == 34 && !string.IsNullOrEmpty(tbItem.Params))
                {
                    PlunderChipPos = int.Parse(tbItem.Params);
                }
            }
            // Once the material slot is filled, the panel sends a message that hides the
            // IdUISignTips panel.
            if (tbItem != null)
            {
                _dropMaterialWrapperList[0].FillData(equipId, equipIconId, equipQuality, dropCount, itemType, PlunderChipPos);
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISignTips));
            }
            _labelEngraveStore.Visible = false;
        }
        /// <summary>
        /// Walks the goods list in order and writes shown entries into consecutive drop slots. i
        /// indexes goods and j is the next free slot. Example: [Equipment A, Item with MaterialType
        /// 1, Gold 500, plain Item B] puts A in slot 0, skips the material, sets money to "500" and
        /// puts B in slot 1.
        /// </summary>
        private void FillDropEquipWrapper()
        {
            if (_plunderFight.GoodsInfos == null) return;
            for (int i = 0, j = 0; i < _plunderFight.GoodsInfos.Count; i++)
            {
                LJGoodsInfo info = _plunderFight.GoodsInfos[i];
                LJDropDownEnum gType = info.TypeEnum;
                if (gType == LJDropDownEnum.Item || gType == LJDropDownEnum.Equipment)
                {
                    int configId = info.ConfigId;
                    int equipId = 0;
                    int equipIconId = 0;
                    int equipQuality = 0;
                    int dropCount = info.Num;
                    LJItemTypeEnum itemType = LJItemTypeEnum.None;
                    int PlunderChipPos = 0;

                    // The same config id is checked in both tables. If both match, the item values
                    // below overwrite the equipment values.
                    LJDtEquipTab tbEquip = _equipCfg.GetTab(configId) as LJDtEquipTab;
                    if (tbEquip != null)
                    {
                        equipId = tbEquip.Id;
                        equipIconId = tbEquip.IconResId;
                        equipQuality = tbEquip.Quality;
                        itemType = LJItemTypeEnum.Equip;
                    }
                    // The item table's raw Type is cast straight to LJItemTypeEnum, so the numbers
                    // in the config must match the enum values.
                    LJDtPItemTab tbItem = _itemCfg.GetTab(configId) as LJDtPItemTab;
                    if (tbItem != null)
                    {
                        equipId = tbItem.Id;
                        equipIconId = tbItem.IconResId;
                        equipQuality = tbItem.Quality;
                        itemType = (LJItemTypeEnum)tbItem.Type;
                        if (tbItem.Type == 34 && !string.IsNullOrEmpty(tbItem.Params))
                        {
                            PlunderChipPos = int.Parse(tbItem.Params);
                        }
                        // A nonzero MaterialType skips only this entry. Goods after it, including
                        // a Gold entry, are still shown.
                        if (tbItem.MaterialType != 0)
                            continue;
                    }
                    // Ids found in neither table are skipped. Entries after the sixth shown one
                    // are dropped, but the loop keeps going so a later Gold entry still updates
                    // the money label.
                    if ((tbEquip == null && tbItem == null) || j >= _dropEquipWrapperList.Count) continue;
                    _dropEquipWrapperList[j].FillData(equipId, equipIconId, equipQuality, dropCount, itemType, PlunderChipPos);
                    j++;
                }
                else if (gType == LJDropDownEnum.Gold)
                {
                    // Each Gold entry overwrites the label, so with several Gold entries only the
                    // last amount is shown.
                    _labelMoney.SetText(info.Num.ToString());
                }
            }
        }
		
		/// <summary>
		/// Reacts only to plunder changes. Each fight-end notice in changeParams sends one plunder
		/// query, and the reply redraws through OnDataQuery.
		/// </summary>
		private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlunder plunder = data as LJDtPlunder;
            if(plunder != null)
            {
                foreach(var i in changeParams)
                {
                    if(i is LJDtPlunder.OPExclusiveRobFightEndNotice)
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                new LJMsgDtQuery(LJDataGlobal.IdDtPlunder, OnDataQuery, new LJDtPlunder.QPExclusiveBase()));
                }
            }
        }

        private void OnClickBtnData(object obj)
        {
            SendMessage(DataBtnEvent);
        }

        private void OnClickBtnRepeat(object obj)
        {
            SendMessage(RepeatBtnEvent);
        }

        private void OnClickBtnNext(object obj)
        {
            SendMessage(NextBtnEvent);
        }

        /// <summary>
        /// Turns the 1-based userData back into a list index, for example "1" to element 0. It then
        /// fills LJUIDataSign with the slot's id, icon position, bounds size and screen position
        /// before raising EquipBtnEvent.
        /// </summary>
        private void OnClickEquip(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            int index = int.Parse(btn.userData);
            LJUIDataSign.Instance.itemKey = _dropEquipWrapperList[index - 1].EquipId.ToString();
            LJUIDataSign.Instance.TipsPosition = _dropEquipWrapperList[index - 1].TrsIcon.position;
            LJUIDataSign.Instance.IconSize =
                NGUIMath.CalculateRelativeWidgetBounds(_dropEquipWrapperList[index - 1].Go.transform).size;
            LJUIDataSign.Instance.IconScreenPosition =
                UIUtils.ConvertLocationToScreen(cachedTransform,
                    LJUIDataSign.Instance.TipsPosition, false);
            SendMessage(EquipBtnEvent);
        }

        /// <summary>
        /// Reads only slot 0 whichever material button was pressed, because FillMaterialWrapper
        /// fills no other slot. Position is taken from Go because material slots have no TrsIcon.
        /// </summary>
        private void OnClickMaterial(object obj)
        {
            LJUIDataSign.Instance.itemKey = _dropMaterialWrapperList[0].EquipId.ToString();
            LJUIDataSign.Instance.TipsPosition = _dropMaterialWrapperList[0].Go.transform.position;
            LJUIDataSign.Instance.IconSize =
                NGUIMath.CalculateRelativeWidgetBounds(_dropMaterialWrapperList[0].Go.transform).size;
            LJUIDataSign.Instance.IconScreenPosition =
                UIUtils.ConvertLocationToScreen(cachedTransform,
                    LJUIDataSign.Instance.TipsPosition, false);
            SendMessage(EquipBtnEvent); //不需区分碎片和材料，用同一tip
        }
    }
}
