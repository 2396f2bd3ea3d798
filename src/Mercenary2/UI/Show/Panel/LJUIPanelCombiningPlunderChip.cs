/*
 * Runs a panel where the player picks a material from a list and sees its merge formula in one of
 * four slot layouts, for three to six ingredients, with stamina, shield and plunder item counts
 * and a shield countdown. IntialValues collects widgets and queries five data sets; when all have
 * answered, FillExclusiveMaterial builds the list and OpenCombiningMaterial draws the selection,
 * kept in the shared LJUIDataExclusiveEquip store. A compose click sends an operation and disables
 * the UI; the compose notice in OnDataChange plays the effect, and a timer ends it, redraws and
 * enables the UI. OnDataChange and OnUpdate keep counts and countdown current.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The base class LJUIPanel supplies the base.FindWidget lookups used for every widget here;
    /// SwitchTop, SwitchBack, OnUpdate and Destroy override its lifecycle hooks.
    /// </summary>
    public class LJUIPanelCombiningPlunderChip : LJUIPanel
    {
        #region 界面相关
        /// <summary>
        /// Bundle of all formula-area widgets, created once by IntialCombiningValues; every draw
        /// goes through it, and until it exists the null checks in OnUpdate skip their work.
        /// </summary>
        private MaterialCombiningInfo materialCombiningInfo;//兑换界面控件信息
        /// <summary>
        /// Scroll list of material rows. FillExclusiveMaterial clears and rebuilds it, while
        /// UpdateMaterialScrollList only rewrites the count label of each existing row.
        /// </summary>
        private LJUIScrollist MaterialScrollList;
        /// <summary>
        /// Set on the first IntialCombiningValues call so that the widget lookups and handler
        /// registrations there happen once per panel.
        /// </summary>
        private bool InitCombiningValues = false;
        /// <summary>
        /// Root of the scroll view. FillExclusiveMaterial reads its SpringPanel and child UIPanel
        /// to shift the list when a row further down is selected.
        /// </summary>
        private GameObject scrollObj;
        /// <summary>
        /// Button that toggles the engrave tips window through OnEngraveTipsBtnClick.
        /// </summary>
        private LJUIButton btnDefensePoint;
        #endregion

        #region Animation
        /// <summary>
        /// Clip names for the compose effect of each layout size. GetAnimationObj picks one by
        /// ingredient count, and PlayAnimation plays it on the matching effect object.
        /// </summary>
        private const string TXANIMATION_THREE = "Qiangduo_001_3";
        private const string TXANIMATION_FOUR = "Qiangduo_001_4";
        private const string TXANIMATION_FIVE = "Qiangduo_001_5";
        private const string TXANIMATION_SIX = "Qiangduo_001_6";
        #endregion

        #region VarDependency
        /// <summary>
        /// Template name of a list row. It is passed to CreateItems and AppendItem, and joined with
        /// the zero-based row index to find each row and its button, so the lookups depend on rows
        /// being named that way.
        /// </summary>
        private string Item1 = "LJUIButtonEngraveUpgrade";
        /// <summary>
        /// Slot group of the layout last drawn by SetMaterialCombiningInfo. PlayAnimation hides
        /// these slot buttons for the effect and ShowUpgradeTx_Step1 shows them again; it stays
        /// null until the first draw, which both of them check.
        /// </summary>
        private ExclusiveMaterial[] materials;
        #endregion

        #region Data
        /// <summary>
        /// Data sets stored by OnDataQuery. Nothing is drawn until all five are non-null, and later
        /// calls read them without checking again.
        /// </summary>
        private LJDtEquipCfg equipCfg;
        private LJDtPlayerMe playerMe;
        private LJDtPItemCfg itemCfg;
        protected LJDtHeroCfg heroCfg;
        private LJDtPNumberSettingCfg numCfg;
        #endregion

        #region AnimationLength
        /// <summary>
        /// Clip lengths in seconds, read once in IntialCombiningValues. PlayAnimation adds one
        /// second to the chosen length to time the end of the effect.
        /// </summary>
        private float animationLengthThree = 0.0f;
        private float animationLengthFour = 0.0f;
        private float animationLengthFive = 0.0f;
        private float animationLengthSix = 0.0f;
        #endregion

        #region Timer
        /// <summary>
        /// Id of the pending effect timer, or -1 when there is none. PlayAnimation starts a timer
        /// only at -1, so a second compose notice during an effect does not stack timers;
        /// ShowUpgradeTx_Step1 cancels the timer and resets the id to -1.
        /// </summary>
        private int timeId_tx = -1;
        #endregion

        #region RePlay
        /// <summary>
        /// Remembers that objCanCombining was showing when SwitchBack hid it, so SwitchTop turns it
        /// back on only in that case.
        /// </summary>
        private bool needOpenEffect = false;
        #endregion

        #region ChangeType
        /// <summary>
        /// Holds ComposeNotice from the compose notice in OnDataChange until ShowUpgradeTx_Step1
        /// resets it. While it is set, material detail changes do not redraw the formula, so the
        /// running effect is left alone.
        /// </summary>
        private ChangeType changeType = ChangeType.NoNotice;
        #endregion

        /// <summary>
        /// Only forwards the panel id to LJUIPanel. Widgets are looked up later, in IntialValues.
        /// </summary>
        public LJUIPanelCombiningPlunderChip(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Collects widgets and wires handlers, then asks the data layer for the five data sets
        /// this panel draws from and subscribes to player changes. Destroy undoes the subscription.
        /// </summary>
        public override void IntialValues()
        {
            //材料滚动视图
            MaterialScrollList = FindWidget<LJUIScrollist>("LJUIScrollPanelData");
            // The list starts with no rows. FillExclusiveMaterial appends one row per listed
            // material from this template.
            MaterialScrollList.CreateItems(0, "LJUIButtonEngraveUpgrade");
            scrollObj = FindChild("ScrollPanelData", cachedTransform, false).gameObject;
            btnDefensePoint = base.FindWidget<LJUIButton>("LJUIButtonDefensePoint");
            btnDefensePoint.AddMsgHandler(OnEngraveTipsBtnClick);

            // Guarded by InitCombiningValues, so a repeat call keeps the widgets already collected
            // and adds no second set of slot handlers.
            IntialCombiningValues();

            // These queries answer through OnDataQuery, at once for loaded data. The controls are
            // collected first, by IntialCombiningValues, so the callbacks find them ready.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgNumber, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnDataQuery, new LJData.QPAll()));
            // The subscription is kept for the panel's life and removed in Destroy. While it is
            // registered, OnDataChange receives every player change list.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }

        public override void Destroy()
        {
            // Removed before base.Destroy so that OnDataChange is not called on a panel whose
            // widgets are being torn down.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            base.Destroy();
        }

        #region EngraveTips
        /// <summary>
        /// The shared EngraveTipShow flag decides the direction. When it is set, the flag is
        /// cleared and the tips window hidden; when it is clear, the window is shown and this
        /// method leaves the flag as it is.
        /// </summary>
        private void OnEngraveTipsBtnClick(object obj)
        {
            if (LJUIDataEngraveTip.Instance.EngraveTipShow)
            {
                LJUIDataEngraveTip.Instance.EngraveTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIEngraveTips));
            }
            else
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIEngraveTips, arg));
            }
        }
        #endregion

        #region Material
        /// <summary>
        /// 切换药剂
        /// </summary>
        /// <param name="obj"></param>
        private void OnExclusiveRefresh(object obj)
        {
            if (!CheckOpenTime())
            {
                LJUIUtils.Instance.ShowUIErrorInfo(164, string.Empty);
                return;
            }
            // obj is one of the formula slot buttons. Its userData is the ingredient item id
            // written by SetMaterialCombiningInfo, parsed here and again before the refresh window
            // opens.
            LJUIButton btnMaterial = (LJUIButton)obj;
            LJDtPItemTab itemTab = itemCfg.GetTab(int.Parse(btnMaterial.userData)) as LJDtPItemTab;
            if (itemTab != null)
            {
                // Only engrave materials go through the count checks below. A material of any
                // other type that has a tab goes straight to the refresh window.
                if (itemTab.MaterialType == LJDtPItemCfg.ITEMTAB_ENGRAVEMATERIAL_TYPE)
                {
                    // Owned count of the clicked ingredient, the reference value for both checks
                    // that follow.
                    int canCompoundCount = GetItemCount(playerMe.MaterialDetails, itemTab.Id);
                    List<int> mergeItem = itemTab.MergeItem;
                    if (mergeItem != null && mergeItem.Count > 0)
                    {
                        // The first entry of MergeItem names the item whose MergeFormula lists the
                        // ingredients compared here. An empty or null MergeItem returns below
                        // without any message.
                        int ruleId = mergeItem[0];
                        LJDtPItemTab ruleTab = itemCfg.GetTab(ruleId) as LJDtPItemTab;

                        int allranceForTheNumberOfMaterials = 0;
                        int materialCount = 0;
                        bool sameOrNot = true;
                        // Finds the largest owned count among those ingredients and whether every
                        // one of them equals the clicked count. Example: clicked count 2 with
                        // ingredient counts 2, 2, 2 gives a maximum of 2 with all equal; clicked
                        // count 3 with counts 3, 1, 0 gives a maximum of 3 and not all equal.
                        foreach (KeyValuePair<int, ushort> formulaItem in ruleTab.MergeFormula)
                        {
                            materialCount = GetItemCount(playerMe.MaterialDetails, formulaItem.Key);
                            if (materialCount > allranceForTheNumberOfMaterials)
                            {
                                allranceForTheNumberOfMaterials = materialCount;
                            }
                            if (materialCount != canCompoundCount)
                            {
                                sameOrNot = false;
                            }
                        }
                        // When all ingredients are owned in equal numbers, as in the 2, 2, 2 case,
                        // error 165 is shown and nothing opens.
                        if (sameOrNot)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(165, string.Empty);
                            return;
                        }
                        // When the clicked ingredient already holds the largest count, as in the
                        // 3, 1, 0 case with clicked count 3, error 166 is shown instead. With
                        // counts 1, 3, 0 and clicked count 1 the maximum is 3, both checks pass
                        // and the window opens.
                        if (canCompoundCount == allranceForTheNumberOfMaterials)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(166, string.Empty);
                            return;
                        }
                    }
                    else
                    {
                        // A material with no merge item ends here without a message, as does a
                        // clicked id with no item tab below.
                        return;
                    }
                }
            }
            else
            {
                return;
            }

            // The refresh window reads the clicked button and its item id from the shared
            // LJUIDataExclusiveEquip store, so both are written before the show message is sent.
            LJUIDataExclusiveEquip.Instance.clickMaterialFragment = obj;
            LJUIDataExclusiveEquip.Instance.clickMaterialFragmentId = int.Parse(btnMaterial.userData);
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveRefresh, arg));
        }

        /// <summary>
        /// 检查是否可以切换
        /// </summary>
        /// <returns></returns>
        private bool CheckOpenTime()
        {
            return true;
        }
        #endregion

        #region EngraveCombiningInfo
        /// <summary>
        /// Runs once per panel. It collects the root object, slot widgets, effect objects and
        /// target slot of every layout size, hides what must start hidden and wires all buttons.
        /// Widget names end in a 1-based index that the loops build from their counters.
        /// </summary>
        private void IntialCombiningValues()
        {
            if (InitCombiningValues)
            {
                return;
            }
            InitCombiningValues = true;
            materialCombiningInfo = new MaterialCombiningInfo();
            // Layout roots for three to six ingredients. OpenCombiningMaterial hides all four, and
            // SetMaterialCombiningInfo shows the one that matches the formula size.
            materialCombiningInfo.objCombiningThree = FindChild("LJUICombiningMovementThree", cachedTransform, false).gameObject;
            materialCombiningInfo.objCombiningFour = FindChild("LJUICombiningMovementFour", cachedTransform, false).gameObject;
            materialCombiningInfo.objCombiningFive = FindChild("LJUICombiningMovementFive", cachedTransform, false).gameObject;
            materialCombiningInfo.objCombiningSix = FindChild("LJUICombiningMovementSix", cachedTransform, false).gameObject;

            // Shown by SetMaterialCombiningInfo only when every ingredient is owned. It is hidden
            // during the effect and while the panel is in the back.
            materialCombiningInfo.objCanCombining = FindChild("LJUIBeijing", cachedTransform, false).gameObject;

            materialCombiningInfo.labelNotHavePatch = base.FindWidget<LJUILabel>("LJUILabelAbsoluteRest");
            materialCombiningInfo.labelNotHavePatch.Visible = false;

            // Slot i of each layout is found by the layout word plus i + 1, so the three slots
            // here use names ending in 1, 2 and 3.
            materialCombiningInfo.materialThree = new ExclusiveMaterial[3];
            for (int i = 0; i < 3; i++)
            {
                materialCombiningInfo.materialThree[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialThree[i].btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonCombiningMovementThree" + (i + 1));
                materialCombiningInfo.materialThree[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIMovementIconThree" + (i + 1));
                materialCombiningInfo.materialThree[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageMovementSideThree" + (i + 1));
                materialCombiningInfo.materialThree[i].labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelMovementThree" + (i + 1));
                materialCombiningInfo.materialThree[i].imgBlackData = base.FindWidget<LJUIImage>("LJUIImageBlackDataThree" + (i + 1));
                // Each slot button opens the refresh flow in OnExclusiveRefresh and stays hidden
                // until SetMaterialCombiningInfo fills it.
                materialCombiningInfo.materialThree[i].btnExclusiveMaterial.AddMsgHandler(OnExclusiveRefresh);
                materialCombiningInfo.materialThree[i].btnExclusiveMaterial.Visible = false;
            }

            materialCombiningInfo.materialFour = new ExclusiveMaterial[4];
            for (int i = 0; i < 4; i++)
            {
                materialCombiningInfo.materialFour[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialFour[i].btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonCombiningMovementFour" + (i + 1));
                materialCombiningInfo.materialFour[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIMovementIconFour" + (i + 1));
                materialCombiningInfo.materialFour[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageMovementSideFour" + (i + 1));
                materialCombiningInfo.materialFour[i].labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelMovementFour" + (i + 1));
                materialCombiningInfo.materialFour[i].imgBlackData = base.FindWidget<LJUIImage>("LJUIImageBlackDataFour" + (i + 1));
                materialCombiningInfo.materialFour[i].btnExclusiveMaterial.AddMsgHandler(OnExclusiveRefresh);
                materialCombiningInfo.materialFour[i].btnExclusiveMaterial.Visible = false;

            }

            materialCombiningInfo.materialFive = new ExclusiveMaterial[5];
            for (int i = 0; i < 5; i++)
            {
                materialCombiningInfo.materialFive[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialFive[i].btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonCombiningMovementFive" + (i + 1));
                materialCombiningInfo.materialFive[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIMovementIconFive" + (i + 1));
                materialCombiningInfo.materialFive[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageMovementSideFive" + (i + 1));
                materialCombiningInfo.materialFive[i].labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelMovementFive" + (i + 1));
                materialCombiningInfo.materialFive[i].imgBlackData = base.FindWidget<LJUIImage>("LJUIImageBlackDataFive" + (i + 1));
                materialCombiningInfo.materialFive[i].btnExclusiveMaterial.AddMsgHandler(OnExclusiveRefresh);
                materialCombiningInfo.materialFive[i].btnExclusiveMaterial.Visible = false;
            }

            materialCombiningInfo.materialSix = new ExclusiveMaterial[6];
            for (int i = 0; i < 6; i++)
            {
                materialCombiningInfo.materialSix[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialSix[i].btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonCombiningMovementSix" + (i + 1));
                materialCombiningInfo.materialSix[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIMovementIconSix" + (i + 1));
                materialCombiningInfo.materialSix[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageMovementSideSix" + (i + 1));
                materialCombiningInfo.materialSix[i].labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelMovementSix" + (i + 1));
                materialCombiningInfo.materialSix[i].imgBlackData = base.FindWidget<LJUIImage>("LJUIImageBlackDataSix" + (i + 1));
                materialCombiningInfo.materialSix[i].btnExclusiveMaterial.AddMsgHandler(OnExclusiveRefresh);
                materialCombiningInfo.materialSix[i].btnExclusiveMaterial.Visible = false;
            }

            // Effect slots for three ingredients skip every other name: position starts at 0 and
            // grows by 2, so i = 0, 1, 2 reads names ending in 1, 3 and 5. Only the icon and
            // quality image are set for effect slots.
            materialCombiningInfo.materialAnimationThree = new ExclusiveMaterial[3];
            int position = 0;
            for (int i = 0; i < 3; i++)
            {
                materialCombiningInfo.materialAnimationThree[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialAnimationThree[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIIconCombiningDataThree" + (position + 1));
                materialCombiningInfo.materialAnimationThree[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageCombiningDataThree" + (position + 1));
                position += 2;
            }


            materialCombiningInfo.materialAnimationFour = new ExclusiveMaterial[4];
            // The four-ingredient effect starts at name index 2 and steps by one, so i = 0 to 3
            // reads names ending in 2, 3, 4 and 5.
            position = 1;
            for (int i = 0; i < 4; i++)
            {
                materialCombiningInfo.materialAnimationFour[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialAnimationFour[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIIconCombiningDataFour" + (position + 1));
                materialCombiningInfo.materialAnimationFour[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageCombiningDataFour" + (position + 1));
                position++;
            }

            materialCombiningInfo.materialAnimationFive = new ExclusiveMaterial[5];
            // Five and six ingredients use names ending in 1 up to the count, like the formula
            // slots.
            for (int i = 0; i < 5; i++)
            {
                materialCombiningInfo.materialAnimationFive[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialAnimationFive[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIIconCombiningDataFive" + (i + 1));
                materialCombiningInfo.materialAnimationFive[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageCombiningDataFive" + (i + 1));
            }

            materialCombiningInfo.materialAnimationSix = new ExclusiveMaterial[6];
            for (int i = 0; i < 6; i++)
            {
                materialCombiningInfo.materialAnimationSix[i] = new ExclusiveMaterial();
                materialCombiningInfo.materialAnimationSix[i].imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIIconCombiningDataSix" + (i + 1));
                materialCombiningInfo.materialAnimationSix[i].imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageCombiningDataSix" + (i + 1));
            }

            materialCombiningInfo.objCombiningAnimationThree = FindChild("LJUICombiningThree", cachedTransform, false).gameObject;
            materialCombiningInfo.objCombiningAnimationFour = FindChild("LJUICombiningFour", cachedTransform, false).gameObject;
            materialCombiningInfo.objCombiningAnimationFive = FindChild("LJUICombiningFive", cachedTransform, false).gameObject;
            materialCombiningInfo.objCombiningAnimationSix = FindChild("LJUICombiningSix", cachedTransform, false).gameObject;

            // Clip lengths are taken from each effect object's Animation component during setup
            // and reused by GetAnimationObj for every compose.
            animationLengthThree = materialCombiningInfo.objCombiningAnimationThree.animation[TXANIMATION_THREE].length;
            animationLengthFour = materialCombiningInfo.objCombiningAnimationFour.animation[TXANIMATION_FOUR].length;
            animationLengthFive = materialCombiningInfo.objCombiningAnimationFive.animation[TXANIMATION_FIVE].length;
            animationLengthSix = materialCombiningInfo.objCombiningAnimationSix.animation[TXANIMATION_SIX].length;

            // Effects start hidden. PlayAnimation activates the one for the current formula, and
            // ShowUpgradeTx_Step1 hides it again.
            materialCombiningInfo.objCombiningAnimationThree.SetActive(false);
            materialCombiningInfo.objCombiningAnimationFour.SetActive(false);
            materialCombiningInfo.objCombiningAnimationFive.SetActive(false);
            materialCombiningInfo.objCombiningAnimationSix.SetActive(false);

            // Target slots show the material being composed. The three-ingredient target has no
            // labelCombining, while the targets for four, five and six each get one.
            materialCombiningInfo.CombiningThree = new ExclusiveMaterial();
            materialCombiningInfo.CombiningThree.btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonEngraveEquipThree");
            materialCombiningInfo.CombiningThree.imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIImageIconEngraveEquipThree");
            materialCombiningInfo.CombiningThree.imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageEngraveEquipThree");
            materialCombiningInfo.CombiningThree.labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelCombiningQuantityThree");
            materialCombiningInfo.CombiningThree.labelName = base.FindWidget<LJUILabel>("LJUILabelMovementThreeName");

            materialCombiningInfo.CombiningFour = new ExclusiveMaterial();
            materialCombiningInfo.CombiningFour.btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonEngraveEquipFour");
            materialCombiningInfo.CombiningFour.imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIImageIconEngraveEquipFour");
            materialCombiningInfo.CombiningFour.imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageEngraveEquipFour");
            materialCombiningInfo.CombiningFour.labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelCombiningQuantityFour");
            materialCombiningInfo.CombiningFour.labelCombining = base.FindWidget<LJUILabel>("LJUILabelEngraveEquipFour");
            materialCombiningInfo.CombiningFour.labelName = base.FindWidget<LJUILabel>("LJUILabelMovementFourName");

            materialCombiningInfo.CombiningFive = new ExclusiveMaterial();
            materialCombiningInfo.CombiningFive.btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonEngraveEquipFive");
            materialCombiningInfo.CombiningFive.imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIImageIconEngraveEquipFive");
            materialCombiningInfo.CombiningFive.imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageEngraveEquipFive");
            materialCombiningInfo.CombiningFive.labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelCombiningQuantityFive");
            materialCombiningInfo.CombiningFive.labelCombining = base.FindWidget<LJUILabel>("LJUILabelEngraveEquipFive");
            materialCombiningInfo.CombiningFive.labelName = base.FindWidget<LJUILabel>("LJUILabelMovementFiveName");

            materialCombiningInfo.CombiningSix = new ExclusiveMaterial();
            materialCombiningInfo.CombiningSix.btnExclusiveMaterial = base.FindWidget<LJUIButton>("LJUIButtonEngraveEquipSix");
            materialCombiningInfo.CombiningSix.imgExclusiveMaterialIcon = base.FindWidget<LJUIImage>("LJUIImageIconEngraveEquipSix");
            materialCombiningInfo.CombiningSix.imgExclusiveMaterialQuality = base.FindWidget<LJUIImage>("LJUIImageEngraveEquipSix");
            materialCombiningInfo.CombiningSix.labelMaterialCount = base.FindWidget<LJUILabel>("LJUILabelCombiningQuantitySix");
            materialCombiningInfo.CombiningSix.labelCombining = base.FindWidget<LJUILabel>("LJUILabelEngraveEquipSix");


            materialCombiningInfo.CombiningSix.labelName = base.FindWidget<LJUILabel>("LJUILabelMovementSixName");


            // btndDefense is reused for five buttons in turn, so each one is wired as it is found
            // and the field ends up holding the shield button. Two buttons open OnOpenDefense, two
            // open OnOpenRobConsumeItem and one opens OnOpenDefenseShield.
            materialCombiningInfo.btndDefense = base.FindWidget<LJUIButton>("LJUIButtonDefense");
            materialCombiningInfo.btndDefense.AddMsgHandler(OnOpenDefense);

            materialCombiningInfo.btndDefense = base.FindWidget<LJUIButton>("LJUIButtonDefenseShopNew");
            materialCombiningInfo.btndDefense.AddMsgHandler(OnOpenDefense);

            materialCombiningInfo.btndDefense = base.FindWidget<LJUIButton>("LJUIButtonDefenseShopAdd");
            materialCombiningInfo.btndDefense.AddMsgHandler(OnOpenRobConsumeItem);

            materialCombiningInfo.btndDefense = base.FindWidget<LJUIButton>("LJUIButtonDefenseShop");
            materialCombiningInfo.btndDefense.AddMsgHandler(OnOpenRobConsumeItem);

            materialCombiningInfo.btndDefense = base.FindWidget<LJUIButton>("LJUIButtonDefenseShield");
            materialCombiningInfo.btndDefense.AddMsgHandler(OnOpenDefenseShield);


            materialCombiningInfo.btnSnatchRecord = base.FindWidget<LJUIButton>("LJUIButtonSnatchRecord");
            materialCombiningInfo.btnSnatchRecord.AddMsgHandler(OnOpenSnatchRecord);

            materialCombiningInfo.labelQuantity = base.FindWidget<LJUILabel>("LJUILabelQuantity");
            materialCombiningInfo.imgMoneyQuantity = base.FindWidget<LJUIImage>("LJUIImageMoneyQuantity");

            materialCombiningInfo.labelMoneyDergee = base.FindWidget<LJUILabel>("LJUILabelMoneyDergee");

            materialCombiningInfo.labelShieldTime = base.FindWidget<LJUILabel>("LJUILabelShieldTime");

            materialCombiningInfo.labelAbsoluteDefense = base.FindWidget<LJUILabel>("LJUILabelAbsoluteDefense");
            materialCombiningInfo.labelCountDown = base.FindWidget<LJUILabel>("LJUILabelCountDown");


            // btnCombiningMaterial is reused the same way: the compose button is wired first, then
            // the field is overwritten with the close button.
            materialCombiningInfo.btnCombiningMaterial = base.FindWidget<LJUIButton>("LJUIButtonEvolveOpen");
            materialCombiningInfo.btnCombiningMaterial.AddMsgHandler(OnCombiningMaterial);

            materialCombiningInfo.btnCombiningMaterial = base.FindWidget<LJUIButton>("LJUIButtonClose");
            materialCombiningInfo.btnCombiningMaterial.AddMsgHandler(OnCloseDialog);

            materialCombiningInfo.btnEngraveState = base.FindWidget<LJUIButton>("LJUIButtonEngraveState");
            materialCombiningInfo.btnEngraveState.AddMsgHandler(OnClickShowExplain);
        }

        /// <summary>
        /// Called once for each of the five queries, and each call stores whichever data set its
        /// type matches.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
            if (data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;
            }
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }
            if (data is LJDtPNumberSettingCfg)
            {
                numCfg = data as LJDtPNumberSettingCfg;
            }
            if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }

            // Only the call that completes the fifth set draws the list and the formula. Any
            // answer after that redraws both, since the fields stay set.
            if (equipCfg != null && playerMe != null && itemCfg != null && numCfg != null && heroCfg != null)
            {
                FillExclusiveMaterial();
                // The list runs first because it may choose the selected id that
                // OpenCombiningMaterial then draws.
                OpenCombiningMaterial();
            }
        }

        /// <summary>
        /// 获取物品数量
        /// </summary>
        /// <param name="materialDetails"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        private int GetItemCount(Dictionary<string, LJMaterialDetail> materialDetails, int itemId)
        {
            // Returns the Number of the entry whose string key parses to itemId, or 0 when the
            // dictionary is null or no key matches. Example: a key "1001" with Number 5 and itemId
            // 1001 returns 5, while itemId 1002 returns 0.
            int count = 0;
            if (materialDetails == null)
            {
                return count;
            }

            // Keys are parsed one by one in enumeration order, so each lookup walks the
            // dictionary. A key that is not an integer string throws from int.Parse.
            foreach (KeyValuePair<string, LJMaterialDetail> item in materialDetails)
            {
                if (int.Parse(item.Key) == itemId)
                {
                    count = item.Value.Number;
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// 是否可以合成药剂
        /// </summary>
        /// <returns></returns>
        private bool CompoundMaterialOrNot()
        {
            // Checks the selected material's formula against the player's stock. It returns false
            // when the material has no tab or any ingredient is owned below its required count,
            // and true otherwise, including for an empty formula.
            LJDtPItemTab itemTab = itemCfg.GetTab(LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId) as LJDtPItemTab;

            if (itemTab != null)
            {
                int allranceForTheNumberOfMaterials = 0;

                int materialCount = 0;
                // Example: for formula A x2, B x1, the stock A = 2, B = 0 fails at B; the stock A
                // = 3, B = 1 passes every entry and true is returned.
                foreach (KeyValuePair<int, ushort> formulaItem in itemTab.MergeFormula)
                {
                    materialCount = GetItemCount(playerMe.MaterialDetails, formulaItem.Key);
                    allranceForTheNumberOfMaterials = formulaItem.Value;
                    if (materialCount < allranceForTheNumberOfMaterials)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 合成药剂
        /// </summary>
        /// <param name="obj"></param>
        private void OnCombiningMaterial(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;

            // Refuses with error 184 unless every required count is met, so no operation is sent
            // for a compose that the stock cannot cover.
            if (!CompoundMaterialOrNot())
            {
                LJUIUtils.Instance.ShowUIErrorInfo(184, string.Empty);
                return;
            }
            // The operation carries only the selected material id. The result arrives through
            // OnDataChange as a compose notice.
            LJDtPlayerMe.OPExclusiveCompose OpNode = new LJDtPlayerMe.OPExclusiveCompose();
            OpNode.MaterialId = LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, OpNode));
            // Disables the UI for the compose. ShowUpgradeTx_Step1 sends the matching enable
            // message after the effect ends.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true));
        }


        /// <summary>
        /// 关闭药剂底台
        /// </summary>
        /// <param name="obj"></param>
        private void OnCloseDialog(object obj)
        {
            // Raises the panel's close event through SendMessage rather than hiding the panel
            // directly.
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// 防御荣誉点
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenDefense(object obj)
        {
            //进入荣誉点商店
            string givenItemName = string.Empty;
            LJDtPItemTab itemTab = itemCfg.GetTab(LJUIUtils.Instance.GetGameMasterTab().DefendItemId) as LJDtPItemTab;
            if (itemTab != null)
            {
                givenItemName = itemTab.Name;
            }
            // The dialog asks whether to go to the bazaar, and OnCallBackDialogGotoShop opens the
            // shop only when the user confirms.
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoBazaar"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogGotoShop, false);
        }


        /// <summary>
        /// 潜入补丁
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenRobConsumeItem(object obj)
        {
            //进入补丁商店
            string givenItemName = string.Empty;
            LJDtPItemTab itemTab = itemCfg.GetTab(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId) as LJDtPItemTab;
            if (itemTab != null)
            {
                givenItemName = itemTab.Name;
            }
            // Uses the same dialog and callback as OnOpenDefense.
            LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoBazaar"), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogGotoShop, false);
        }


        /// <summary>
        /// 绝对防御
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenDefenseShield(object obj)
        {
            // While a shield is running, meaning DefendEndTime is later than the server time, a
            // second use is blocked with error 183.
            if (playerMe.DefendEndTime > LJTime.ServerTime)//检测是否处于使用状态
            {
                LJUIUtils.Instance.ShowUIErrorInfo(183, string.Empty);
                return;
            }

            //进入防御道具界面
            string givenItemName = string.Empty;
            LJDtPItemTab itemTab = itemCfg.GetTab(LJUIUtils.Instance.GetGameMasterTab().DefendItemId) as LJDtPItemTab;
            if (itemTab != null)
            {
                givenItemName = itemTab.Name;
            }
            // Count of the defend item in the bag, 0 when the bag has no such entry; it chooses
            // between the use dialog and the shop dialog.
            LJDtBagItem bagItem = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().DefendItemId);

            int count = 0;
            if (bagItem != null)
            {
                count = bagItem.Number;
            }

            // With items in hand, the dialog offers to use one, naming the item and its count, and
            // OnCallBackDialogOpenDefend sends the open request on confirmation. With none, the
            // dialog offers the shop instead.
            if (count != 0)
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("UsePlunderShield", new string[2] { LJUIUtils.Instance.GetString(givenItemName), count.ToString() }), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogOpenDefend, false);
            }
            else
            {
                LJUIUtils.Instance.ShowUIDialog(LJUIUtils.Instance.GetString("GoShoppingBuyShield", new string[1] { LJUIUtils.Instance.GetString(givenItemName) }), LJUIUtils.Instance.GetString("Yes"), LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogGotoShop, false);

            }

        }

        /// <summary>
        /// 打开攻击纪录
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenSnatchRecord(object obj)
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExclusiveSnatchTakeNotes, arg));
        }


        private void FillData()
        {
        }

        /// <summary>
        /// Dialog callbacks read the user's choice from the shared LJUIDataDialog store, not from
        /// obj, and act only on an Ok choice.
        /// </summary>
        private void OnCallBackDialogOpenDefend(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJDtPlayerMe.OPExclusiveOpenDefend Op = new LJDtPlayerMe.OPExclusiveOpenDefend();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, Op));
            }
        }
        private void OnCallBackDialogGotoShop(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIShop);
            }
        }

        /// <summary>
        /// 填充药剂
        /// </summary>
        private void FillExclusiveMaterial()
        {
            // Rebuilds the material list from the item config. Engrave materials the player can
            // plunder come first, then every avatar material, each as one row with icon, quality
            // frame and owned count. It also settles the selected id when openInCity is set, and
            // shifts the list when the selected row is far down.
            int i = 0;
            int j = 0;
            int k = 0;
            // ResetPosition and ClearItem run before appending, so row indices restart at 0 and
            // the shifts below are added to the reset position.
            MaterialScrollList.SetVisible(true);
            MaterialScrollList.ResetPosition();
            MaterialScrollList.ClearItem();// 清楚子物体
            // Every item tab is scanned once. Tabs of other item types or material types are left
            // out of the list.
            List<int> itemTabKey = itemCfg.GetTabKeys();
            List<LJDtPItemTab> avatarPatch = new List<LJDtPItemTab>();
            List<LJDtPItemTab> exclusiveEquipPatch = new List<LJDtPItemTab>();
            for (int j1 = 0; j1 < itemTabKey.Count; j1++)
            {
                int itemId = itemTabKey[j1];
                // Keys without an item tab are skipped.
                LJDtPItemTab itemTab = itemCfg.GetTab(itemId) as LJDtPItemTab;
                #region
                if (itemTab == null)
                {
                    continue;
                }
                if (itemTab.Type == LJDtPItemCfg.ITEMTYPE_MATERIAL)//为材料
                {
                    if (itemTab.MaterialType == LJDtPItemCfg.ITEMTAB_AVATARMATERIAL_TYPE)
                    {
                        avatarPatch.Add(itemTab);
                    }
                    // An engrave material is listed only when CanPlunderMaterial finds at least
                    // one of its ingredients owned.
                    if (itemTab.MaterialType == LJDtPItemCfg.ITEMTAB_ENGRAVEMATERIAL_TYPE)
                    {
                        if (CanPlunderMaterial(itemTab))
                        {
                            exclusiveEquipPatch.Add(itemTab);
                        }
                    }
                }
                #endregion
            }

            // hasFindMaterial records that an engrave row took the automatic selection. postionId
            // is the index of the selected row and stays 0 when that row is first.
            bool hasFindMaterial = false;
            int postionId = 0;
            for (int j2 = 0; j2 < exclusiveEquipPatch.Count; j2++)
            {
                int itemId = exclusiveEquipPatch[j2].Id;
                // With openInCity set, the first engrave row becomes the selection. openInCity
                // stays true until a row click clears it, so every refill before then selects the
                // first entry again.
                if (LJUIDataExclusiveEquip.Instance.openInCity && j2 == 0)
                {
                    LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = itemId;
                    hasFindMaterial = true;
                }
                else if (LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId == itemId)
                {
                    postionId = i;
                }
                #region
                // AppendItem adds a row from the template, and the widgets of that row are then
                // found by the template name plus the running index i.
                MaterialScrollList.AppendItem(Item1, -1);
                LJUIImage clickMaterialFragmentIcon = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageIconUpgrade");
                LJUIImage clickMaterialFragmentQuality = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageEngraveUpgrade");
                LJUILabel clickMaterialFragmentCount = MaterialScrollList.FindWidget<LJUILabel>(Item1 + i, "LJUILabelUpgradeDataQuantity");
                LJUIButton clickMaterialBtn = MaterialScrollList.FindWidget<LJUIButton>(Item1 + i, Item1 + i);

                clickMaterialBtn.AddMsgHandler(OnCombiningMaterialClick);
                // The item id is stored on the row button, where OnCombiningMaterialClick and
                // UpdateMaterialScrollList read it back.
                clickMaterialBtn.userData = itemId.ToString();

                clickMaterialFragmentIcon.SetIcon(exclusiveEquipPatch[j2].IconResId);
                // Owned count, 0 when the player has none of this item.
                int bagCount = GetItemCount(playerMe.MaterialDetails, itemId);
                clickMaterialFragmentCount.SetText(bagCount.ToString());
                if (clickMaterialFragmentQuality != null)
                {
                    string itemQualityIcon = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, exclusiveEquipPatch[j2].Quality);
                    clickMaterialFragmentQuality.SetSpriteByName(itemQualityIcon);
                }

                // The dark overlay marks the selected row. Its image is kept in the shared store
                // so that a later click can hide it and SwitchTop and SwitchBack can toggle it.
                LJUIImage clickMaterialFragmentBlackData = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageBlackData");
                if (clickMaterialFragmentBlackData != null)
                {
                    if (LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId == itemId)
                    {
                        LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack = clickMaterialFragmentBlackData;
                        clickMaterialFragmentBlackData.Visible = true;
                    }
                    else
                    {
                        clickMaterialFragmentBlackData.Visible = false;
                    }
                }

                //hide  红点
                LJUIImage clickMaterialFragmenRedPoint = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageEngravePoint");
                // The red point is hidden on every row.
                clickMaterialFragmenRedPoint.Visible = false;
                #endregion
                // i counts rows across both loops, so the avatar rows continue the numbering after
                // the engrave rows.
                i++;
            }

            // Avatar materials are listed without the plunder check.
            for (int j3 = 0; j3 < avatarPatch.Count; j3++)
            {
                int itemId = avatarPatch[j3].Id;
                // The first avatar row is selected automatically only when openInCity is set and
                // no engrave row took the selection, for example when no engrave material passed
                // CanPlunderMaterial.
                if (!hasFindMaterial && LJUIDataExclusiveEquip.Instance.openInCity && j3 == 0)
                {
                    LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = itemId;
                }
                // Unlike the check in the engrave loop, this is not an else, so a first avatar row
                // that was just selected automatically also records its index here.
                if (LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId == itemId)
                {
                    postionId = i;
                }
                #region
                MaterialScrollList.AppendItem(Item1, -1);
                LJUIImage clickMaterialFragmentIcon = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageIconUpgrade");
                LJUIImage clickMaterialFragmentQuality = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageEngraveUpgrade");
                LJUILabel clickMaterialFragmentCount = MaterialScrollList.FindWidget<LJUILabel>(Item1 + i, "LJUILabelUpgradeDataQuantity");
                LJUIButton clickMaterialBtn = MaterialScrollList.FindWidget<LJUIButton>(Item1 + i, Item1 + i);

                clickMaterialBtn.AddMsgHandler(OnCombiningMaterialClick);
                clickMaterialBtn.userData = itemId.ToString();

                clickMaterialFragmentIcon.SetIcon(avatarPatch[j3].IconResId);
                int bagCount = GetItemCount(playerMe.MaterialDetails, itemId);
                clickMaterialFragmentCount.SetText(bagCount.ToString());
                if (clickMaterialFragmentQuality != null)
                {
                    string itemQualityIcon = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, avatarPatch[j3].Quality);
                    clickMaterialFragmentQuality.SetSpriteByName(itemQualityIcon);
                }

                LJUIImage clickMaterialFragmentBlackData = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageBlackData");
                if (clickMaterialFragmentBlackData != null)
                {
                    if (LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId == itemId)
                    {
                        LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack = clickMaterialFragmentBlackData;
                        clickMaterialFragmentBlackData.Visible = true;
                    }
                    else
                    {
                        clickMaterialFragmentBlackData.Visible = false;
                    }
                }

                //hide  红点
                LJUIImage clickMaterialFragmenRedPoint = MaterialScrollList.FindWidget<LJUIImage>(Item1 + i, "LJUIImageEngravePoint");
                clickMaterialFragmenRedPoint.Visible = false;
                #endregion
                i++;
            }
            {
                // Rows 0 to 2 leave the list where ResetPosition put it. From row 3 on, the panel
                // is shifted in y by an amount worked out below.
                if (postionId != 0)//默认地选择
                {
                    if (postionId > 2)
                    {
                        // The SpringPanel is disabled first so that it does not drive the panel
                        // position while the shift below is applied.
                        SpringPanel springPanel = scrollObj.GetComponent<SpringPanel>();
                        if (springPanel != null)
                        {
                            springPanel.enabled = false;
                        }

                        UIPanel Panel = scrollObj.GetComponentInChildren<UIPanel>();
                        // The last two rows, where postionId is above i - 3 and i is now the row
                        // count, use the fixed offset (i - 4) * 115 - 57. Example: 10 rows with
                        // row 8 selected gives 8 > 7 and an offset of 6 * 115 - 57 = 633, added to
                        // the panel's y while clipOffset gets its negative.
                        if (postionId > i - 3)
                        {
                            int minusClipValueY = (i - 4) * 115 - 57;
                            Panel.transform.localPosition = Panel.transform.localPosition + new Vector3(0.0f, minusClipValueY, 0.0f);
                            Panel.clipOffset = Vector2.zero - new Vector2(0.0f, minusClipValueY);
                        }
                        else
                        {
                            // Other rows shift by (postionId - 2) * 115 in the same way. Example:
                            // 10 rows with row 5 selected gives 5 > 7 as false and an offset of 3
                            // * 115 = 345.
                            Panel.transform.localPosition = Panel.transform.localPosition + new Vector3(0.0f, ((postionId - 2) * 115), 0.0f);
                            Panel.clipOffset = Vector2.zero - new Vector2(0.0f, (postionId - 2) * 115);
                        }
                    }
                }
            }
        }

        //update
        private void UpdateMaterialScrollList()
        {
            // Refreshes only the count labels of rows already built, reading each row's item id
            // from its button. The set and order of rows stay as FillExclusiveMaterial left them.
            for (int i = 0; i < MaterialScrollList.GetItemCount(); i++)
            {
                LJUILabel clickMaterialFragmentCount = MaterialScrollList.FindWidget<LJUILabel>(Item1 + i, "LJUILabelUpgradeDataQuantity");
                LJUIButton clickMaterialBtn = MaterialScrollList.FindWidget<LJUIButton>(Item1 + i, Item1 + i);

                int bagCount = GetItemCount(playerMe.MaterialDetails, int.Parse(clickMaterialBtn.userData));
                clickMaterialFragmentCount.SetText(bagCount.ToString());
            }
        }

        /// <summary>
        /// 点击某药剂
        /// </summary>
        /// <param name="obj"></param>
        private void OnCombiningMaterialClick(object obj)
        {
            // Handles a row click. The clicked button and its id become the shared selection, the
            // dark overlay moves to the new row, and the formula is drawn again.
            LJUIButton btnFragment = (LJUIButton)obj;
            string clickWidgetName = btnFragment.cachedTransform.gameObject.name;
            LJUIDataExclusiveEquip.Instance.clickCombiningMaterial = obj;
            // Clearing openInCity stops later refills from replacing this choice with the first
            // entry.
            LJUIDataExclusiveEquip.Instance.openInCity = false;

            // Clicking the row that is already selected skips the overlay swap but still redraws
            // below.
            if (LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId != int.Parse(btnFragment.userData))
            {
                LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = int.Parse(btnFragment.userData);
                LJUIImage clickMaterialFragmentBlackData = MaterialScrollList.FindWidget<LJUIImage>(clickWidgetName, "LJUIImageBlackData");
                if (clickMaterialFragmentBlackData != null)
                {
                    clickMaterialFragmentBlackData.Visible = true;
                }
                // The previous row's overlay is hidden before the new one is stored, so only one
                // row shows it.
                if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack != null && LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack.Visible)
                {
                    LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack.Visible = false;
                }
                LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack = clickMaterialFragmentBlackData;
            }

            OpenCombiningMaterial();
        }


        private bool CanPlunderMaterial(LJDtPItemTab iTab)
        {
            // Returns true when the player owns at least one unit of any ingredient in the
            // formula, and false for a null tab, an empty formula or all counts at 0. Example:
            // counts 0, 0, 2 give a largest count of 2 and true; counts 0, 0, 0 give false.
            if (iTab == null)
            {
                return false;
            }
            int allranceForTheNumberOfMaterials = 0;
            int materialCount = 0;
            foreach (KeyValuePair<int, ushort> formulaItem in iTab.MergeFormula)
            {
                materialCount = GetItemCount(playerMe.MaterialDetails, formulaItem.Key);
                if (materialCount > allranceForTheNumberOfMaterials)
                {
                    allranceForTheNumberOfMaterials = materialCount;
                }
            }
            if (allranceForTheNumberOfMaterials == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 击主界面药剂
        /// </summary>
        private void OpenCombiningMaterial()
        {
            // Draws the selected material: the header counts, the shield state, and the formula
            // layout through SetMaterialCombiningInfo. Nothing happens when the selected id has no
            // item tab.
            LJDtPItemTab itemTab = itemCfg.GetTab(LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId) as LJDtPItemTab;

            if (itemTab != null)
            {
                // Returns before any widget work when the layout roots were not collected.
                if (materialCombiningInfo.objCombiningThree == null)
                {
                    return;
                }

                // All four layouts are hidden first, and SetMaterialCombiningInfo turns on only
                // the one matching the formula size, so switching between sizes leaves no earlier
                // layout showing.
                materialCombiningInfo.objCombiningThree.SetActive(false);
                materialCombiningInfo.objCombiningFour.SetActive(false);
                materialCombiningInfo.objCombiningFive.SetActive(false);
                materialCombiningInfo.objCombiningSix.SetActive(false);

                // Stamina is shown as current/max, for example 40/100.
                materialCombiningInfo.labelQuantity.SetText(playerMe.StaminaPoint.ToString() + "/" + playerMe.StaminaPointMax.ToString());
                // Shield item and plunder item counts come from the bag and show 0 when the bag
                // has no entry for them.
                LJDtBagItem bagitem = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().DefendItemId);
                if (bagitem != null)
                {
                    materialCombiningInfo.labelShieldTime.SetText(bagitem.Number.ToString());
                }
                else
                {
                    materialCombiningInfo.labelShieldTime.SetText("0");
                }

                bagitem = playerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId);
                if (bagitem != null)
                {
                    materialCombiningInfo.labelMoneyDergee.SetText(bagitem.Number.ToString());
                }
                else
                {
                    materialCombiningInfo.labelMoneyDergee.SetText("0");
                }

                // While the shield is active, the countdown replaces the shield label. OnUpdate
                // keeps the same text current every frame.
                if (playerMe.DefendEndTime > LJTime.ServerTime)
                {
                    materialCombiningInfo.labelAbsoluteDefense.Visible = false;
                    materialCombiningInfo.labelCountDown.Visible = true;
                    TimeSpan differTime = playerMe.DefendEndTime - LJTime.ServerTime;
                    // differTime.Hours is the hours part of the span, so the prefixed text is used
                    // whenever that part is 0 or 1. Example: 1 h 30 min gets the prefixed text and
                    // 2 h 10 min the plain text.
                    if (differTime.Hours > 1)
                    {
                        materialCombiningInfo.labelCountDown.SetText(LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(differTime));
                    }
                    else
                    {
                        materialCombiningInfo.labelCountDown.SetText("[ff1010]" + LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(differTime));
                    }
                }
                else
                {
                    materialCombiningInfo.labelAbsoluteDefense.Visible = true;
                    materialCombiningInfo.labelCountDown.Visible = false;
                }

                if (itemTab.MaterialType == LJDtPItemCfg.ITEMTAB_ENGRAVEMATERIAL_TYPE)
                {
                    // An engrave material that can no longer be plundered forces a fallback.
                    // openInCity is set so that FillExclusiveMaterial reselects the first valid
                    // entry, then this method runs again on that entry. When no other entry can
                    // be selected, the selection stays and the method does not run again.
                    if (!CanPlunderMaterial(itemTab))
                    {
                        int previousMaterialId = LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId;
                        LJUIDataExclusiveEquip.Instance.openInCity = true;
                        FillExclusiveMaterial();
                        if (LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId != previousMaterialId)
                        {
                            OpenCombiningMaterial();
                        }
                        return;
                    }
                }
               
                // Reached only for a material that is not an engrave material or that still passes
                // the plunder check.
                SetMaterialCombiningInfo(materialCombiningInfo, itemTab);
                // Raises the guide event when the stock covers every required count.
                // SetMaterialCombiningInfo may already have raised it when each ingredient count
                // is above 0.
                if (CompoundMaterialOrNot())
                {
                    Singleton<LJGuideEventManager>.GetSingleton.OnExclusiveFragCollected();
                }
            }
        }

        /// <summary>
        /// 设置界面的药剂信息
        /// </summary>
        /// <param name="materialCombiningInfo"></param>
        /// <param name="iTab"></param>
        private void SetMaterialCombiningInfo(MaterialCombiningInfo materialCombiningInfo, LJDtPItemTab iTab)
        {
            // Fills the layout matching the formula size with one slot per ingredient: icon,
            // quality frame, owned count and a dark overlay at 0. It also fills the mirrored
            // effect slots and the target slot for the selected material, and enables composing
            // only when every ingredient is owned.
            GameObject combiningObj = null;
            ExclusiveMaterial[] combiningMaterial = null;
            ExclusiveMaterial[] combiningAnimationMaterial = null;
            ExclusiveMaterial combiningMaterialTarget = null;
            // The formula size picks the layout, and sizes 3 to 6 each have their own widgets.
            int materialTotal = iTab.MergeFormula.Count;
            byte materialQuality = iTab.Quality;
            #region
            if (materialTotal == 3)
            {
                combiningObj = materialCombiningInfo.objCombiningThree;
                // The chosen slot group is kept in the materials field for PlayAnimation and
                // ShowUpgradeTx_Step1.
                materials = materialCombiningInfo.materialThree;
                combiningAnimationMaterial = materialCombiningInfo.materialAnimationThree;
                combiningMaterialTarget = materialCombiningInfo.CombiningThree;
            }
            if (materialTotal == 4)
            {
                combiningObj = materialCombiningInfo.objCombiningFour;
                materials = materialCombiningInfo.materialFour;
                combiningAnimationMaterial = materialCombiningInfo.materialAnimationFour;
                combiningMaterialTarget = materialCombiningInfo.CombiningFour;
            }
            if (materialTotal == 5)
            {
                combiningObj = materialCombiningInfo.objCombiningFive;
                materials = materialCombiningInfo.materialFive;
                combiningAnimationMaterial = materialCombiningInfo.materialAnimationFive;
                combiningMaterialTarget = materialCombiningInfo.CombiningFive;
            }
            if (materialTotal == 6)
            {
                combiningObj = materialCombiningInfo.objCombiningSix;
                materials = materialCombiningInfo.materialSix;
                combiningAnimationMaterial = materialCombiningInfo.materialAnimationSix;
                combiningMaterialTarget = materialCombiningInfo.CombiningSix;
            }
            #endregion
            int iconResId = 0;
            int quality = 0;
            int itemId = 0;
            int requestCount = 0;
            int materialCount = 0;
            string qualityIcon = string.Empty;
            string itemName = string.Empty;
            int position = 0;
            bool materialEnough = true;
            int materialPlunderChipCount = 0;
            combiningObj.SetActive(true);
            // Slots are filled in the order MergeFormula enumerates. position advances only for
            // ingredients that have a tab, so an ingredient without one leaves the layout's last
            // slot untouched by this draw.
            foreach (KeyValuePair<int, ushort> formulaItem in iTab.MergeFormula)
            {
                itemId = formulaItem.Key;
                LJDtPItemTab avatarTab = itemCfg.GetTab(itemId) as LJDtPItemTab;
                if (avatarTab == null)
                {
                    continue;
                }
                iconResId = avatarTab.IconResId;
                quality = avatarTab.Quality;
                itemId = avatarTab.Id;
                itemName = avatarTab.Name;
                // The plunder chip count comes from the tab's Params when its Type is 34 and
                // Params is not empty. int.Parse throws if Params is not an integer string.
                if (avatarTab.Type == 34 && !string.IsNullOrEmpty(avatarTab.Params))
                {
                    materialPlunderChipCount = int.Parse(avatarTab.Params);
                }
                requestCount = formulaItem.Value;

                materials[position].btnExclusiveMaterial.Visible = true;
                // The slot button stores the ingredient id that OnExclusiveRefresh reads when the
                // slot is clicked.
                materials[position].btnExclusiveMaterial.userData = itemId.ToString();
                materials[position].imgExclusiveMaterialIcon.SetIcon(iconResId);
                materials[position].SetPlunderChipVisible(false);
                materials[position].SetPlunderChip(materialPlunderChipCount);
                qualityIcon = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, (byte)quality);
                materials[position].imgExclusiveMaterialQuality.SetSpriteByName(qualityIcon);

                materialCount = GetItemCount(playerMe.MaterialDetails, itemId);
                materials[position].labelMaterialCount.SetText(materialCount.ToString());
                // A dark overlay covers ingredients the player does not own at all.
                if (materialCount == 0)
                {
                    materials[position].imgBlackData.Visible = true;
                }
                else
                {
                    materials[position].imgBlackData.Visible = false;
                }
                // Effect slots mirror the icon and quality of the formula slot at the same
                // position, so the effect shows the same ingredients.
                combiningAnimationMaterial[position].imgExclusiveMaterialIcon.SetIcon(iconResId);
                combiningAnimationMaterial[position].imgExclusiveMaterialQuality.SetSpriteByName(qualityIcon);
                combiningAnimationMaterial[position].SetPlunderChipVisible(false);
                combiningAnimationMaterial[position].SetPlunderChip(materialPlunderChipCount);

                // materialEnough only needs a count above 0 for each ingredient. The required
                // counts are checked by CompoundMaterialOrNot when composing.
                if (materialCount == 0)
                {
                    materialEnough = false;
                }
                position++;
            }
            combiningMaterialTarget.btnExclusiveMaterial.Visible = true;
            // The target button holds the selected material id.
            combiningMaterialTarget.btnExclusiveMaterial.userData = LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId.ToString();
            combiningMaterialTarget.imgExclusiveMaterialIcon.SetIcon(iTab.IconResId);
            qualityIcon = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, iTab.Quality);
            combiningMaterialTarget.imgExclusiveMaterialQuality.SetSpriteByName(qualityIcon);
            // Owned count of the selected material itself.
            materialCount = GetItemCount(playerMe.MaterialDetails, LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId);
            combiningMaterialTarget.labelMaterialCount.SetText(materialCount.ToString());
            combiningMaterialTarget.labelName.SetTextByKeyWord(iTab.Name, string.Empty, string.Empty);
            // With every ingredient owned, the target button is enabled, objCanCombining is shown
            // and the guide event is raised. Otherwise both the button and objCanCombining are
            // turned off.
            if (materialEnough)
            {
                combiningMaterialTarget.btnExclusiveMaterial.SetEnable(true);
                materialCombiningInfo.objCanCombining.SetActive(true);
                Singleton<LJGuideEventManager>.GetSingleton.OnExclusiveFragCollected();
            }
            else
            {
                materialCombiningInfo.objCanCombining.SetActive(false);
                combiningMaterialTarget.btnExclusiveMaterial.SetEnable(false);
            }
        }

        /// <summary>
        /// 打开抢夺说明
        /// </summary>
        private void OnClickShowExplain(object _object)
        {
            // The tips window reads which text to show from the shared LJUIDataSign store, so the
            // type is set before the show message.
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.PlunderTips;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUITipsInfo, arg));
        }

        #endregion

        #region Animation
        /// <summary>
        /// Plays the compose effect of the layout matching the selected material's formula size and
        /// schedules ShowUpgradeTx_Step1 to end it. OnDataChange calls it after the compose notice
        /// has set the selected id.
        /// </summary>
        private void PlayAnimation()
        {
            GameObject animationObj = null;
            string animationName = string.Empty;
            float animationLength = 0f;
            GetAnimationObj(out animationObj, out animationName, out animationLength);
            // A formula size outside 3 to 6 gives no effect object, so nothing is played and no
            // timer is started.
            if (animationObj != null)
            {
                animationObj.SetActive(true);
                PlayAnimation(animationObj.transform, animationName);

                if (timeId_tx == -1)
                {
                    // The timer fires one second after the clip ends. Example: a 2.5 s clip
                    // schedules ShowUpgradeTx_Step1 at 3.5 s.
                    timeId_tx = SetTimer(animationLength + 1.0f, ShowUpgradeTx_Step1, false);
                }
                // objCanCombining is hidden while the effect runs. The redraw in
                // ShowUpgradeTx_Step1 shows it again only if every ingredient is still owned.
                materialCombiningInfo.objCanCombining.SetActive(false);
            }
            // Slot buttons of the last drawn layout are hidden during the effect and shown again
            // by ShowUpgradeTx_Step1.
            if (materials != null)
            {
                foreach (var item in materials)
                {
                    item.btnExclusiveMaterial.Visible = false;
                }
            }
        }
        /// <summary>
        /// Plays the named clip of the compose effect under trans.
        /// </summary>
        private void PlayAnimation(Transform trans, string animationName)
        {
            // A transform without an Animation component plays nothing.
            Animation animation = trans.GetComponent<Animation>();
            if (animation != null)
            {
                animation.Play(animationName);
            }
        }

        /// <summary>
        /// Ends the effect. It clears the timer, hides the effect object, shows the slot buttons,
        /// refreshes the row counts and the formula, enables the UI and lets material changes
        /// redraw again.
        /// </summary>
        private void ShowUpgradeTx_Step1(object obj)
        {
            // CancelTimer runs even though the timer has fired, and timeId_tx goes back to -1 so
            // that the next compose can start a timer.
            CancelTimer(timeId_tx);
            timeId_tx = -1;

            GameObject animationObj = null;
            string animationName = string.Empty;
            float animationLength = 0f;
            // The effect object is looked up again from the current selected id rather than kept
            // from PlayAnimation.
            GetAnimationObj(out animationObj, out animationName, out animationLength);
            if (animationObj != null)
            {
                animationObj.SetActive(false);
            }
            if (materials != null)
            {
                foreach (var item in materials)
                {
                    item.btnExclusiveMaterial.Visible = true;
                }
            }
            // Row counts and the formula are redrawn from the current player data, which covers
            // material detail changes skipped while changeType was ComposeNotice.
            UpdateMaterialScrollList();
            OpenCombiningMaterial();
            // Matches the disable message sent by OnCombiningMaterial.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false));
            changeType = ChangeType.NoNotice;
        }

        /// <summary>
        /// Maps the selected material's formula size to its effect object, clip name and clip
        /// length. When there is no tab or the size is outside 3 to 6, the outputs stay null, empty
        /// and 0.
        /// </summary>
        private void GetAnimationObj(out GameObject animationObj, out string animationName, out float animationLength)
        {
            animationObj = null;
            animationName = string.Empty;
            animationLength = 0f;
            // Reads the selected id from the shared store, which OnDataChange sets from the
            // compose notice before PlayAnimation runs.
            LJDtPItemTab avatarTab = itemCfg.GetTab(LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId) as LJDtPItemTab;
            if (avatarTab != null)
            {
                int materialTotal = avatarTab.MergeFormula.Count;
                if (materialTotal == 3)
                {
                    animationObj = materialCombiningInfo.objCombiningAnimationThree;
                    animationName = TXANIMATION_THREE;
                    animationLength = animationLengthThree;
                }
                else if (materialTotal == 4)
                {
                    animationObj = materialCombiningInfo.objCombiningAnimationFour;
                    animationName = TXANIMATION_FOUR;
                    animationLength = animationLengthFour;
                }
                else if (materialTotal == 5)
                {
                    animationObj = materialCombiningInfo.objCombiningAnimationFive;
                    animationName = TXANIMATION_FIVE;
                    animationLength = animationLengthFive;
                }
                else if (materialTotal == 6)
                {
                    animationObj = materialCombiningInfo.objCombiningAnimationSix;
                    animationName = TXANIMATION_SIX;
                    animationLength = animationLengthSix;
                }
            }
        }
        #endregion

        /// <summary>
        /// Each frame, while the widgets and player data exist, shows the shield countdown using
        /// the same text rule as OpenCombiningMaterial. Once DefendEndTime has passed, it switches
        /// back to the shield label. Visibility is written only when it needs to change.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (materialCombiningInfo != null && playerMe != null)
            {
                if (CheckOpenTime())
                {
                    if (playerMe.DefendEndTime > LJTime.ServerTime && materialCombiningInfo != null && materialCombiningInfo.labelCountDown != null)
                    {
                        //绝对防御倒计时
                        if (!materialCombiningInfo.labelCountDown.Visible)
                        {
                            materialCombiningInfo.labelCountDown.Visible = true;
                        }
                        TimeSpan differTime = playerMe.DefendEndTime - LJTime.ServerTime;
                        if (differTime.Hours > 1)
                        {
                            materialCombiningInfo.labelCountDown.SetText(LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(differTime));
                        }
                        else
                        {
                            materialCombiningInfo.labelCountDown.SetText("[ff1010]" + LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(differTime));
                        }
                        if (materialCombiningInfo.labelAbsoluteDefense != null && materialCombiningInfo.labelAbsoluteDefense.Visible)
                        {
                            materialCombiningInfo.labelAbsoluteDefense.Visible = false;
                        }
                    }
                    else
                    {
                        if (materialCombiningInfo.labelAbsoluteDefense != null && !materialCombiningInfo.labelAbsoluteDefense.Visible)
                        {
                            materialCombiningInfo.labelAbsoluteDefense.Visible = true;
                        }
                        if (materialCombiningInfo.labelCountDown != null && materialCombiningInfo.labelCountDown.Visible)
                        {
                            materialCombiningInfo.labelCountDown.Visible = false;
                        }
                    }
                }
                else
                {
                    if (materialCombiningInfo.labelAbsoluteDefense != null && !materialCombiningInfo.labelAbsoluteDefense.Visible)
                    {
                        materialCombiningInfo.labelAbsoluteDefense.Visible = true;
                    }
                    if (materialCombiningInfo.labelCountDown != null && materialCombiningInfo.labelCountDown.Visible)
                    {
                        materialCombiningInfo.labelCountDown.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Coming back to the top restores the selected row's dark overlay and, when SwitchBack hid
        /// it, objCanCombining.
        /// </summary>
        public override void SwitchTop()
        {
            base.SwitchTop();

            if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack != null)
            {
                LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack.Visible = true;
            }
            if (needOpenEffect)//需要打开特效
            {
                materialCombiningInfo.objCanCombining.SetActive(true);
                needOpenEffect = false;
            }
        }

        /// <summary>
        /// Going to the back hides the selected row's overlay and, if it is showing,
        /// objCanCombining, recording the latter in needOpenEffect.
        /// </summary>
        public override void SwitchBack()
        {
            base.SwitchBack();

            if (LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack != null)
            {
                LJUIDataExclusiveEquip.Instance.clickHeroEquipBlack.Visible = false;
            }

            // activeInHierarchy is checked, so an objCanCombining that is hidden by an inactive
            // parent is not recorded and SwitchTop leaves it off.
            if (materialCombiningInfo.objCanCombining.activeInHierarchy)
            {
                materialCombiningInfo.objCanCombining.SetActive(false);
                needOpenEffect = true;
            }
        }
        #region
        /// <summary>
        /// Handles each player change in the list in order: stamina money changes, material detail
        /// changes, the compose notice, bag changes and stamina results. Changes to other data are
        /// ignored.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe dtPlayerMe = data as LJDtPlayerMe;
            if (dtPlayerMe != null)
            {
                foreach (LJDtOperationParam changeParam in changeParams)
                {
                    if (changeParam is LJDtPlayer.OpMoney)
                    {
                        LJDtPlayer.OpMoney opMoney = changeParam as LJDtPlayer.OpMoney;
                        if (opMoney.ChangeMoney != null)
                        {
                            // The label, the stored value and the recovery check below all run
                            // only while the stamina label exists and is visible.
                            if (materialCombiningInfo != null && materialCombiningInfo.labelQuantity != null && materialCombiningInfo.labelQuantity.Visible)
                            {
                                foreach (var item in opMoney.ChangeMoney)
                                {
                                    // ChangeMoney keys are parsed to ints and compared with the
                                    // stamina money type, and other money types are ignored.
                                    if (int.Parse(item.Key) == (int)LJMoneyTypeEnum.StaminaPoint)
                                    {
                                        materialCombiningInfo.labelQuantity.SetText(item.Value.ToString() + "/" + dtPlayerMe.StaminaPointMax.ToString());
                                        // The new value is written back to the player data so that
                                        // later reads of StaminaPoint see it.
                                        dtPlayerMe.StaminaPoint = item.Value;
                                        // When stamina is below the maximum by no more than
                                        // RobConsumeStaminaPoint, the recovery timer is checked.
                                        // Example: with a maximum of 100 and that setting at 10, a
                                        // new value of 95 is 5 short and triggers the check, 80 is
                                        // 20 short and does not, and 100 is not below the maximum.
                                        if (dtPlayerMe.StaminaPoint < dtPlayerMe.StaminaPointMax && dtPlayerMe.StaminaPointMax - dtPlayerMe.StaminaPoint <= LJUIUtils.Instance.GetGameMasterTab().RobConsumeStaminaPoint)
                                        {
                                            LJUICDPhysicalTime manager = LJUICDTimeManager.Instance.GetCDTime(LJUICDTimeManager.CDTimeType.CheckPhysical) as LJUICDPhysicalTime;
                                            manager.CheckLastStaminaRecTime();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Material changes redraw the formula at once, except during a compose effect,
                    // when ShowUpgradeTx_Step1 redraws afterwards. A detail change that comes
                    // earlier in the same list than the compose notice still redraws, since
                    // changeType is set only when the notice is handled.
                    if (changeParam is LJDtPlayerMe.OPExclusiveMaterialDetail)
                    {
                        if(changeType!=ChangeType.ComposeNotice)
                            OpenCombiningMaterial();
                    }

                    // The composed material becomes the selection before PlayAnimation so that the
                    // effect matches its formula size. changeType then holds back material redraws
                    // until the effect ends.
                    if (changeParam is LJDtPlayerMe.OPExclusiveComposeNotice)
                    {
                        LJDtPlayerMe.OPExclusiveComposeNotice opExclusiveNotice = changeParam as LJDtPlayerMe.OPExclusiveComposeNotice;
                        LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = opExclusiveNotice.MaterialId;
                        PlayAnimation();
                        changeType = ChangeType.ComposeNotice;
                    }

                    // Shield and plunder item counts are written only while their labels are
                    // visible. A bag without the entry writes 0 without that visibility check.
                    if (changeParam is LJDtPlayerMe.OPBagChangeNotice)
                    {
                        LJDtBagItem bagitem = dtPlayerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().DefendItemId);
                        if (bagitem != null && materialCombiningInfo != null && materialCombiningInfo.labelShieldTime != null && materialCombiningInfo.labelShieldTime.Visible)
                        {
                            materialCombiningInfo.labelShieldTime.SetText(bagitem.Number.ToString());
                        }
                        if (bagitem == null)
                        {
                            materialCombiningInfo.labelShieldTime.SetText("0");
                        }

                        bagitem = dtPlayerMe.GetBagItem(LJUIUtils.Instance.GetGameMasterTab().RobConsumeItemId);
                        if (bagitem != null && materialCombiningInfo != null && materialCombiningInfo.labelMoneyDergee != null && materialCombiningInfo.labelMoneyDergee.Visible)
                        {
                            materialCombiningInfo.labelMoneyDergee.SetText(bagitem.Number.ToString());
                        }
                        if (bagitem == null)
                        {
                            materialCombiningInfo.labelMoneyDergee.SetText("0");
                        }
                    }

                    // The stamina result updates the label when it is visible and always stores
                    // the value in the player data.
                    if (changeParam is LJDtPlayer.OPChangeStaminaPointRes)
                    {
                        LJDtPlayer.OPChangeStaminaPointRes opChangeStaminaRes = changeParam as LJDtPlayer.OPChangeStaminaPointRes;
                        if (materialCombiningInfo != null && materialCombiningInfo.labelQuantity != null && materialCombiningInfo.labelQuantity.Visible)
                        {
                            materialCombiningInfo.labelQuantity.SetText(opChangeStaminaRes.StaminaPoint.ToString() + "/" + dtPlayerMe.StaminaPointMax.ToString());
                        }
                        dtPlayerMe.StaminaPoint = opChangeStaminaRes.StaminaPoint;
                    }
                }
            }
        }
        #endregion


        private enum ChangeType
        {
            NoNotice = 0,
            UpStarNotice = 1,
            ImproveNotice = 2,
            ComposeNotice = 3,
            MaterialDetail = 4,
        }


        /// <summary>
        /// Widget bundle for one slot. Formula slots use the button, icon, quality, count and
        /// overlay; effect slots use only the icon and quality image; target slots add a name and,
        /// for four to six ingredients, labelCombining. Fields a slot does not use stay null.
        /// </summary>
        public class ExclusiveMaterial
        {
            public LJUIButton btnExclusiveMaterial;
            public LJUIImage imgExclusiveMaterialIcon;
            public LJUIImage imgExclusiveMaterialQuality;
            public LJUILabel labelMaterialCount;
            public LJUILabel labelName;
            public LJUILabel labelCombining;
            public LJUIImage imgRedPoint;
            public LJUIImage imgBlackData;

            public GameObject objPlunderChip;
            public LJUIImage imgPlunderChip1;
            public LJUIImage imgPlunderChip2;
            public LJUIImage imgPlunderChip3;
            public LJUIImage imgPlunderChip4;
            public LJUIImage imgPlunderChip5;


            public ExclusiveMaterial()
            {

            }

            public void SetPlunderChipVisible(bool value)
            {

            }

            public void SetPlunderChip(int nPos)
            {

            }

            /// <summary>
            /// Drops the widget references. Images that are present are passed to their own Destroy
            /// before being cleared, while buttons, labels and objPlunderChip are only cleared.
            /// </summary>
            public void Destroy()
            {
                btnExclusiveMaterial = null;
                labelMaterialCount = null;
                labelCombining = null;
                labelName = null;

                if (imgRedPoint != null)
                {
                    imgRedPoint.Destroy();
                }
                imgRedPoint = null;

                if (imgBlackData != null)
                {
                    imgBlackData.Destroy();
                }
                imgBlackData = null;

                if (imgExclusiveMaterialIcon != null)
                {
                    imgExclusiveMaterialIcon.Destroy();
                }
                imgExclusiveMaterialIcon = null;

                if (imgExclusiveMaterialQuality != null)
                {
                    imgExclusiveMaterialQuality.Destroy();
                }
                imgExclusiveMaterialQuality = null;

                if (imgPlunderChip1 != null)
                {
                    imgPlunderChip1.Destroy();
                }
                imgPlunderChip1 = null;

                if (imgPlunderChip2 != null)
                {
                    imgPlunderChip2.Destroy();
                }
                imgPlunderChip2 = null;

                if (imgPlunderChip3 != null)
                {
                    imgPlunderChip3.Destroy();
                }
                imgPlunderChip3 = null;

                if (imgPlunderChip4 != null)
                {
                    imgPlunderChip4.Destroy();
                }
                imgPlunderChip4 = null;

                if (imgPlunderChip5 != null)
                {
                    imgPlunderChip5.Destroy();
                }
                imgPlunderChip5 = null;

                objPlunderChip = null;
            }
        }

        /// <summary>
        /// Holds every widget of the formula area: four layout roots, a slot group and an effect
        /// slot group for each size, the effect objects, the target slots, and the header labels
        /// and buttons.
        /// </summary>
        public class MaterialCombiningInfo
        {
            public GameObject objCombiningThree;
            public GameObject objCombiningFour;
            public GameObject objCombiningFive;
            public GameObject objCombiningSix;
            public GameObject objCanCombining;

            public ExclusiveMaterial[] materialThree;
            public ExclusiveMaterial[] materialFour;
            public ExclusiveMaterial[] materialFive;
            public ExclusiveMaterial[] materialSix;

            public GameObject objCombiningAnimationThree;
            public GameObject objCombiningAnimationFour;
            public GameObject objCombiningAnimationFive;
            public GameObject objCombiningAnimationSix;

            public ExclusiveMaterial[] materialAnimationThree;
            public ExclusiveMaterial[] materialAnimationFour;
            public ExclusiveMaterial[] materialAnimationFive;
            public ExclusiveMaterial[] materialAnimationSix;

            public ExclusiveMaterial CombiningThree;
            public ExclusiveMaterial CombiningFour;
            public ExclusiveMaterial CombiningFive;
            public ExclusiveMaterial CombiningSix;

            public LJUILabel labelTimes;
            public LJUILabel labelSpend;
            public LJUILabel labelDefense;
            public LJUILabel labelQuantity;
            public LJUILabel labelMoneyDergee;
            public LJUILabel labelShieldTime;
            public LJUILabel labelEngraveExplainFour;

            public LJUILabel labelAbsoluteDefense;
            public LJUILabel labelCountDown;

            public LJUILabel labelAbsoluteRest;
            public LJUIButton btndDefense;
            public LJUIButton btnSnatchRecord;
            public LJUIButton btnCombiningMaterial;
            public LJUIButton btnEngraveState;

            public LJUIImage imgMoneyQuantity;

            public LJUILabel labelNotHavePatch;


            /// <summary>
            /// Clears every reference. imgMoneyQuantity, the four target slots and each slot group
            /// are first destroyed through their own Destroy, while GameObjects and labels are only
            /// cleared.
            /// </summary>
            public void Destroy()
            {
                objCombiningThree = null;
                objCombiningFour = null;
                objCombiningFive = null;
                objCombiningSix = null;
                objCanCombining = null;

                objCombiningAnimationThree = null;
                objCombiningAnimationFour = null;
                objCombiningAnimationFive = null;
                objCombiningAnimationSix = null;

                labelTimes = null;
                labelSpend = null;
                labelDefense = null;
                labelEngraveExplainFour = null;

                labelAbsoluteDefense = null;
                labelCountDown = null;

                labelAbsoluteRest = null;

                labelNotHavePatch = null;

                labelQuantity = null;
                labelMoneyDergee = null;
                labelShieldTime = null;
                labelNotHavePatch = null;


                btndDefense = null;
                btnSnatchRecord = null;
                btnCombiningMaterial = null;
                btnEngraveState = null;

                if (imgMoneyQuantity != null)
                {
                    imgMoneyQuantity.Destroy();
                    imgMoneyQuantity = null;
                }

                if (CombiningThree != null)
                {
                    CombiningThree.Destroy();
                }
                if (CombiningFour != null)
                {
                    CombiningFour.Destroy();
                }
                if (CombiningFive != null)
                {
                    CombiningFive.Destroy();
                }
                if (CombiningSix != null)
                {
                    CombiningSix.Destroy();
                }

                ClearExclusiveGroup(materialThree);
                materialThree = null;

                ClearExclusiveGroup(materialFour);
                materialFour = null;

                ClearExclusiveGroup(materialFive);
                materialFive = null;

                ClearExclusiveGroup(materialSix);
                materialSix = null;

                ClearExclusiveGroup(materialAnimationThree);
                materialAnimationThree = null;

                ClearExclusiveGroup(materialAnimationFour);
                materialAnimationFour = null;

                ClearExclusiveGroup(materialAnimationFive);
                materialAnimationFive = null;

                ClearExclusiveGroup(materialAnimationSix);
                materialAnimationSix = null;
            }

            /// <summary>
            /// Destroys each non-null entry and nulls every array slot, and leaves a null array
            /// alone. The caller then drops the array itself.
            /// </summary>
            private void ClearExclusiveGroup(ExclusiveMaterial[] materials)
            {
                if (materials != null)
                {
                    for (int i = 0; i < materials.Length; i++)
                    {
                        if (materials[i] != null)
                        {
                            materials[i].Destroy();
                        }
                        materials[i] = null;
                    }
                }
            }
        }
    }
}
