/*
 * Drives the hero panel's exclusive-equipment engraving view. Widgets are looked up once, then
 * OpenHeroExclusiveEquip fills a current column and a next-star column from the equipment and
 * numeric-setting tables and from the player's gold and materials. The engrave button checks
 * materials and gold again before it sends an up-star operation to the data layer. The hero's tier
 * index, meaning the position of its exclusive equipment in its ExclusiveEquipment table, picks
 * the numeric-setting row; that row's EngraveCost gives the gold cost and attribute factor of each
 * star. Data-change notices update hero records and, through the shared changeType field, choose
 * between playing an effect and redrawing the visible panel.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    #region

    using System;
    using System.Collections.Generic;
    using Character.UI;
    using Mercenary2.Data;
    using Mercenary2.Logic.Guide;
    using Mercenary2.Character;
    using Message;
    using MercenarySoldier2.Protocols;
    using UI;
    using UI.Data;
    using Utils;
    using Widget;
    using Object = UnityEngine.Object;
    using Transform = UnityEngine.Transform;
    using Vector3 = UnityEngine.Vector3;

    #endregion

    public partial class LJUIPanelHero : LJUIPanel
    {
        #region  专属
        /// <summary>
        /// Caches every widget of the engrave view into exclusiveEquipInfo, hides it and registers
        /// button handlers. The InitEngaraveValues guard makes later calls return at once, so each
        /// handler is added a single time. Each array has five slots, so there are at most five
        /// stars, five attribute lines and five material buttons.
        /// </summary>
        private void IntialEngaraveValues()
        {
            if (InitEngaraveValues)
                return;

            InitEngaraveValues = true;
            // The Now group shows the equipment at the hero's current star level. The New group,
            // built further down, previews the state after the next star.
            exclusiveEquipInfo = new ExclusiveEquipInfo();
            exclusiveEquipInfo.exclusiveEquipNow = new ExclusiveEquip();
            exclusiveEquipInfo.exclusiveEquipNow.imgExclusiveIcon = FindWidget<LJUIImage>("LJUIImageIconHeadPortrait");
            exclusiveEquipInfo.exclusiveEquipNow.imgExclusiveQuality = FindWidget<LJUIImage>("LJUIImageHeadPortrait");
            exclusiveEquipInfo.exclusiveEquipNow.labelCanEngrave = FindWidget<LJUILabel>("LJUILabelCanEngrave");
            exclusiveEquipInfo.exclusiveEquipNow.labelCanEvolve = FindWidget<LJUILabel>("LJUILabelCanEvolve");
            exclusiveEquipInfo.exclusiveEquipNow.stars = new LJUIImage[5];
            exclusiveEquipInfo.exclusiveEquipNow.starGray = new LJUIImage[5];

            // Widget names number the slots 1 to 5, hence i + 1. Lit and gray stars both start
            // hidden and are switched on by OpenHeroExclusiveEquip.
            for (int i = 0; i < 5; i++)
            {
                exclusiveEquipInfo.exclusiveEquipNow.stars[i] =
                    FindWidget<LJUIImage>("LJUIImageExclusiveStar" + (i + 1), cachedTransform);
                exclusiveEquipInfo.exclusiveEquipNow.stars[i].Visible = false;
                exclusiveEquipInfo.exclusiveEquipNow.starGray[i] =
                    FindWidget<LJUIImage>("LJUIImageExclusiveStarGray" + (i + 1), cachedTransform);
                exclusiveEquipInfo.exclusiveEquipNow.starGray[i].Visible = false;
            }
            exclusiveEquipInfo.exclusiveEquipNow.propertyNames = new LJUILabel[5];
            exclusiveEquipInfo.exclusiveEquipNow.propertyValues = new LJUILabel[5];
            exclusiveEquipInfo.exclusiveEquipNow.propertyAddValues = new LJUILabel[5];
            exclusiveEquipInfo.exclusiveEquipNow.arrowsNature = new LJUIImage[5];
            // OpenHeroExclusiveEquip writes each whole attribute line into propertyNames. The code
            // here never sets the value and add-value labels, so they stay hidden.
            for (int i = 0; i < 5; i++)
            {
                exclusiveEquipInfo.exclusiveEquipNow.propertyNames[i] =
                    FindWidget<LJUILabel>("LJUILabelEngraveCount" + (i + 1));
                exclusiveEquipInfo.exclusiveEquipNow.propertyValues[i] = FindWidget<LJUILabel>("LJUILabelCount" + (i + 1));
                exclusiveEquipInfo.exclusiveEquipNow.propertyAddValues[i] =
                    FindWidget<LJUILabel>("LJUILabelCountNature" + (i + 1));
                exclusiveEquipInfo.exclusiveEquipNow.propertyNames[i].Visible = false;
                exclusiveEquipInfo.exclusiveEquipNow.propertyValues[i].Visible = false;
                exclusiveEquipInfo.exclusiveEquipNow.propertyAddValues[i].Visible = false;
            }

            exclusiveEquipInfo.exclusiveEquipNew = new ExclusiveEquip();
            exclusiveEquipInfo.exclusiveEquipNew.imgExclusiveIcon = FindWidget<LJUIImage>("LJUIImageIconTargetHeadPortrait");
            exclusiveEquipInfo.exclusiveEquipNew.imgExclusiveQuality = FindWidget<LJUIImage>("LJUIImageTargetHeadPortrait");
            exclusiveEquipInfo.exclusiveEquipNew.labelEquipName = FindWidget<LJUILabel>("LJUILabelTargetName");
            exclusiveEquipInfo.exclusiveEquipNew.stars = new LJUIImage[5];
            exclusiveEquipInfo.exclusiveEquipNew.starGray = new LJUIImage[5];

            for (int i = 0; i < 5; i++)
            {
                exclusiveEquipInfo.exclusiveEquipNew.stars[i] = FindWidget<LJUIImage>("LJUIImageTargetStar" + (i + 1));
                exclusiveEquipInfo.exclusiveEquipNew.stars[i].Visible = false;
                exclusiveEquipInfo.exclusiveEquipNew.starGray[i] =
                    FindWidget<LJUIImage>("LJUIImageTargetStarGray" + (i + 1), cachedTransform);
                exclusiveEquipInfo.exclusiveEquipNew.starGray[i].Visible = false;
            }
            exclusiveEquipInfo.exclusiveMaterial = new ExclusiveMaterial[5];

            // All material slots share OnCombiningMaterialClick. The handler tells slots apart by
            // the item id string later stored in each button's userData, not by slot index.
            for (int i = 0; i < 5; i++)
            {
                exclusiveEquipInfo.exclusiveMaterial[i] = new ExclusiveMaterial();
                exclusiveEquipInfo.exclusiveMaterial[i].btnExclusiveMaterial =
                    FindWidget<LJUIButton>("LJUIButtonEngraveMaterial" + (i + 1));
                exclusiveEquipInfo.exclusiveMaterial[i].btnExclusiveMaterial.AddMsgHandler(OnCombiningMaterialClick);
                exclusiveEquipInfo.exclusiveMaterial[i].imgExclusiveMaterialIcon =
                    FindWidget<LJUIImage>("LJUIImageIconMaterial" + (i + 1));
                exclusiveEquipInfo.exclusiveMaterial[i].imgExclusiveMaterialQuality =
                    FindWidget<LJUIImage>("LJUIImageEngraveMaterial" + (i + 1));
                exclusiveEquipInfo.exclusiveMaterial[i].labelMaterialCount =
                    FindWidget<LJUILabel>("LJUILabelMaterial" + (i + 1));
                exclusiveEquipInfo.exclusiveMaterial[i].imgRedPoint = FindWidget<LJUIImage>("LJUIImageRedPoint" + (i + 1));
                exclusiveEquipInfo.exclusiveMaterial[i].btnExclusiveMaterial.Visible = false;
                exclusiveEquipInfo.exclusiveMaterial[i].imgRedPoint.Visible = false;
            }

            // The engrave button runs OnEngraveEquip, which checks materials and gold before it
            // sends anything.
            exclusiveEquipInfo.engraveBtn = FindWidget<LJUIButton>("LJUIButtonHighest");
            exclusiveEquipInfo.engraveBtn.AddMsgHandler(OnEngraveEquip);

            exclusiveEquipInfo.engraveMoneyCount = FindWidget<LJUILabel>("LJUILabelMoney");

            // The return button leaves the engrave view for the exclusive panel (see
            // OnEngraveReturn).
            exclusiveEquipInfo.EngraveReturnBtn = FindWidget<LJUIButton>("LJUIButtonEngraveReturn");
            exclusiveEquipInfo.EngraveReturnBtn.AddMsgHandler(OnEngraveReturn);
            exclusiveEquipInfo.objMaterial = FindChild("LJUIEngaraveMaterial").gameObject;

            exclusiveEquipInfo.labelExclusiveMax = FindWidget<LJUILabel>("LJUILabelEngraveHighest");
            exclusiveEquipInfo.objHeadPortrait = FindChild("LJUIButtonTargetHeadPortrait").gameObject;
            exclusiveEquipInfo.imgWenHao = FindWidget<LJUIImage>("LJUIImageEngraveItemIcon");
            exclusiveEquipInfo.labelMaterialLack = FindWidget<LJUILabel>("LJUILabelMaterialLack");
            exclusiveEquipInfo.labelMoneylLack = FindWidget<LJUILabel>("LJUILabelMoneyLack");
        }
        /// <summary>
        /// Forwards the help click as OnClickbtnHelp through SendMessage and ignores the data
        /// argument.
        /// </summary>
        private void OnClickHelp(object data)
        {
            SendMessage(OnClickbtnHelp);

        }
        /// <summary>
        /// Switches the hero panel to the engrave view and redraws it for the current hero. It does
        /// nothing when hero is null or ExclusiveEquipID has no equipment entry. hero.EngraveLevel
        /// is the number of lit stars. The tier row from _numCfg gives the star cap, the gold cost
        /// of the next star, and the attribute bonus now and after the next star. OnDataChange
        /// calls it again to refresh after a plain material update.
        /// </summary>
        private void OpenHeroExclusiveEquip()
        {
            // The lazy widget setup must run first, because everything below writes into
            // exclusiveEquipInfo.
            IntialEngaraveValues();            
            if (hero != null)
            {
                LJDtEquipTab equip = _equipCfg.GetTab(hero.ExclusiveEquipID) as LJDtEquipTab;
                if (equip != null)
                {
                    gravePanel.Visible = true;
                    exclusivePanel.Visible = false;
                    promotionPanel.Visible = false;

                    exclusiveEquipInfo.exclusiveEquipNow.imgExclusiveIcon.SetIcon(equip.IconResId);
                    string spriteIcon =
                            LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, equip.Quality);
                    exclusiveEquipInfo.exclusiveEquipNow.imgExclusiveQuality.SetSpriteByName(spriteIcon);
                    exclusiveEquipInfo.exclusiveEquipNow.imgExclusiveIcon.MakePixelPerfect();

                    // Clears all five stars before lighting, so stars left over from a hero with a
                    // higher level do not stay on.
                    for (int i = 0; i < 5; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNow.stars[i].Visible = false;
                        exclusiveEquipInfo.exclusiveEquipNow.starGray[i].Visible = false;
                    }
                    int exclusiveLevel = hero.EngraveLevel;
                    for (int i = 0; i < exclusiveLevel; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNow.stars[i].Visible = true;
                    }
                    // quality ends as the index of the first entry whose second element equals
                    // ExclusiveEquipID, counted in dictionary enumeration order. If no entry
                    // matches, it ends equal to the entry count. Example: entries ending in A, B,
                    // C with ExclusiveEquipID B give quality 1.
                    int quality = 0;
                    int level = 0;
                    if (hero.Tab.ExclusiveEquipment != null)
                    {
                        foreach (List<int> list in hero.Tab.ExclusiveEquipment.Values)
                        {
                            if (list.Count > 1 && list[1] == hero.ExclusiveEquipID)
                            {
                                break;
                            }
                            quality++;
                        }
                    }
                    float engraveCost = 0;
                    // Numeric-setting rows are 1-based, so tier 0 reads row 1. EngraveCost maps a
                    // 1-based star number to a list: element 0 is the gold cost and element 1 is
                    // an attribute factor in percent. Its entry count is this tier's star cap.
                    LJDtPNumberSettingTab num = _numCfg.GetTab(quality + 1) as LJDtPNumberSettingTab;
                    int starCount = num.EngraveCost.Count;
                    // Gray stars outline the cap, and the lit stars above mark the current level.
                    for (int i = 0; i < starCount; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNow.starGray[i].Visible = true;
                    }
                    //刻印所需要的金币
                    if (exclusiveLevel < starCount)
                    {
                        // The next star's cost is keyed by level + 1, e.g. level 2 of 4 reads key
                        // 3. At the cap the guard fails and engraveCost stays 0.
                        List<float> l = num.EngraveCost[(byte)(exclusiveLevel + 1)];
                        if (l.Count > 0)
                        {
                            engraveCost = l[0];
                        }
                    }
                    exclusiveEquipInfo.engraveMoneyCount.SetText(engraveCost.ToString());

                    //增加的属性
                    float covFactor = 0;
                    // covFactor sums element 1 over stars 1 to level, which is the bonus already
                    // earned. Example: factors 10, 15 and 20 at level 2 give 25.
                    for (int i = 0; i < exclusiveLevel; i++)
                    {
                        List<float> l = num.EngraveCost[(byte)(i + 1)];
                        if (l.Count > 1)
                        {
                            covFactor += l[1];
                        }
                    }
                    // nextEngraveFactor is the same sum through star level + 1, so 45 in the
                    // example above. At the cap, Count is below level + 1 and the value stays 0,
                    // which suppresses the green increment below.
                    float nextEngraveFactor = 0;
                    if (num.EngraveCost.Count >= exclusiveLevel + 1)
                    {
                        for (int i = 0; i < exclusiveLevel + 1; i++)
                        {
                            List<float> l = num.EngraveCost[(byte)(i + 1)];
                            if (l.Count > 1)
                            {
                                nextEngraveFactor += l[1];
                            }
                        }
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNow.propertyNames[i].Visible = false;
                    }

                    // From here quality is reused as a running line index. The tier index is
                    // recomputed further down before it is needed again.
                    string[] strAttrs = new string[5];
                    quality = 0;
                    float tNewTotalValue = 0;
                    // Each line shows the base value plus EnhanceAttr scaled by covFactor percent.
                    // Example: base 100, enhance 20 and covFactor 25 give 100 + 20 × 25 / 100 =
                    // 105. Attributes without an EnhanceAttr entry show their base value only.
                    foreach (KeyValuePair<byte, float> attr in equip.AttrTypes)
                    {
                        tNewTotalValue = 0;
                        if (equip.EnhanceAttr.ContainsKey(attr.Key))
                        {
                            tNewTotalValue = equip.EnhanceAttr[attr.Key] * covFactor / 100f;
                        }
                        tNewTotalValue += attr.Value;
                        strAttrs[quality] = string.Format("{0}: {1}",
                                                          LJUIUtils.Instance.GetString(((LJAttrTypeEnum)attr.Key).ToString()),
                                                          tNewTotalValue.ToString());
                        // The green suffix is the gain the next star adds, enhance × (next −
                        // current) / 100. With enhance 20, next 45 and current 25 it is 9 − 5 = 4.
                        if (nextEngraveFactor != 0 && equip.EnhanceAttr.ContainsKey(attr.Key))
                        {
                            float tNew = equip.EnhanceAttr[attr.Key] * nextEngraveFactor / 100f -
                                         equip.EnhanceAttr[attr.Key] * covFactor / 100f;
                            // A whole-number gain such as 4 prints as "4". Any other value uses
                            // one decimal, so 4.5 prints "4.5".
                            if ((tNew * 10) % 10 == 0)
                            {
                                strAttrs[quality] += "[7eff0b]" + "     + " + tNew.ToString();
                            }
                            else
                            {
                                strAttrs[quality] += "[7eff0b]" + "     + " + tNew.ToString("#0.0");
                            }
                        }
                        quality++;
                    }
                    // Recomputes the tier index from scratch, because quality was overwritten as a
                    // line counter above.
                    quality = 0;
                    level = 0;
                    if (hero.Tab.ExclusiveEquipment != null)
                    {
                        foreach (List<int> list in hero.Tab.ExclusiveEquipment.Values)
                        {
                            if (list.Count > 1 && list[1] == hero.ExclusiveEquipID)
                            {
                                level = list[0];
                                break;
                            }
                            quality++;
                        }
                    }
                    // Fills one label per attribute in the order equip.AttrTypes enumerates.
                    for (int i = 0; i < strAttrs.Length; i++)
                    {
                        if (strAttrs[i] != string.Empty)
                        {
                            exclusiveEquipInfo.exclusiveEquipNow.propertyNames[i].Visible = true;
                            exclusiveEquipInfo.exclusiveEquipNow.propertyNames[i].SetText(strAttrs[i]);
                        }
                    }

                    // The target column shows the same item, since engraving adds stars and does
                    // not change the equipment.
                    exclusiveEquipInfo.exclusiveEquipNew.imgExclusiveIcon.SetIcon(equip.IconResId);
                    exclusiveEquipInfo.exclusiveEquipNew.imgExclusiveIcon.MakePixelPerfect();
                    spriteIcon =
                            LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip,
                                                                     equip.Quality);
                    exclusiveEquipInfo.exclusiveEquipNew.imgExclusiveQuality.SetSpriteByName(spriteIcon);
                    // Hides every material button first, so slots from an earlier formula with
                    // more materials do not linger. The formula loop below shows only the slots it
                    // fills.
                    for (int i = 0; i < 5; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNew.stars[i].Visible = false;
                        exclusiveEquipInfo.exclusiveEquipNew.starGray[i].Visible = false;
                        exclusiveEquipInfo.exclusiveMaterial[i].btnExclusiveMaterial.Visible = false;
                    }
                    // The preview lights one star more than the current level, capped at
                    // starCount. At the cap the preview matches the current column.
                    for (int i = 0; i < (exclusiveLevel + 1) && i < starCount; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNew.stars[i].Visible = true;
                    }
                    for (int i = 0; i < starCount; i++)
                    {
                        exclusiveEquipInfo.exclusiveEquipNew.starGray[i].Visible = true;
                    }
                    // stage is the 1-based global number of the star about to be engraved: one,
                    // plus the star counts of every lower tier, plus the current level. Example:
                    // tiers 0 and 1 hold 3 and 4 stars and the hero is tier 2 at level 1, giving 1
                    // + 3 + 4 + 1 = 9, the key looked up in equip.EngraveMaterial.
                    int stage = 1;
                    for (int i = 0; i < (quality + 1); i++)
                    {
                        if (i == quality)
                        {
                            stage = stage + exclusiveLevel;
                        }
                        else
                        {
                            LJDtPNumberSettingTab lvNum = _numCfg.GetTab(i + 1) as LJDtPNumberSettingTab;
                            stage = stage + lvNum.EngraveCost.Count;
                        }
                    }
                    // A missing stage key leaves mergeFormula null. No material slot is then
                    // shown, and the check below treats materials as enough.
                    List<int> mergeFormula = null;
                    if (equip.EngraveMaterial.ContainsKey(stage))
                    {
                        mergeFormula = equip.EngraveMaterial[stage];
                    }
                    if (mergeFormula != null)
                    {
                        int iconResId = 0, iQualiy = 0, iId = 0, iNum = 0;
                        quality = 0;
                        // The formula is a flat list of id/count pairs: even indices hold an item
                        // id, odd ones the required count. Each pair fills the next material slot
                        // in order. A pair whose id has no item entry is skipped, that slot stays
                        // hidden and the next pair takes it. Example: [501, 3, 502, 1] puts item
                        // 501 needing 3 in slot 0 and item 502 needing 1 in slot 1.
                        for (int i = 0; i < mergeFormula.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                iId = mergeFormula[i];
                            }
                            LJDtPItemTab iTab = _itemCfg.GetTab(iId) as LJDtPItemTab;
                            if (iTab == null) continue;
                            iconResId = iTab.IconResId;
                            iQualiy = iTab.Quality;
                            iId = iTab.Id;
                            if (i % 2 == 1)
                            {
                                iNum = mergeFormula[i];
                                
                                exclusiveEquipInfo.exclusiveMaterial[quality].btnExclusiveMaterial.Visible = true;
                                // OnCombiningMaterialClick parses this id string to choose the
                                // plunder target.
                                exclusiveEquipInfo.exclusiveMaterial[quality].btnExclusiveMaterial.userData =iId.ToString();
                                exclusiveEquipInfo.exclusiveMaterial[quality].imgExclusiveMaterialIcon.SetIcon(iconResId);
                                spriteIcon =
                                    LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip,
                                                                             (byte)iQualiy);
                                exclusiveEquipInfo.exclusiveMaterial[quality].imgExclusiveMaterialQuality.SetSpriteByName(spriteIcon);
                                // The owned count comes from the player's material details; the
                                // text reads owned/required, e.g. 2/3 in red when short.
                                int itemCount = GetItemCount(_playerMe.MaterialDetails, iId);
                                //玩家材料不够需要标红
                                if (itemCount < iNum)
                                {
                                    exclusiveEquipInfo.exclusiveMaterial[quality].labelMaterialCount.SetText(
                                        "[ff1010]" + itemCount + "/" + iNum);
                                }
                                else
                                {
                                    exclusiveEquipInfo.exclusiveMaterial[quality].labelMaterialCount.SetText(itemCount + "/" + iNum);
                                }
                                quality++;
                            }
                        }
                    }
                    //复值一次为了计算是否足够
                    if (equip.EngraveMaterial.ContainsKey(stage))
                    {
                        mergeFormula = equip.EngraveMaterial[stage];
                    }
                    // valueEnough stays true unless a required count exceeds the held count, and
                    // the loop stops at the first shortfall. This is the same test
                    // ExclusiveMaterialEnough applies when the button is pressed.
                    bool valueEnough = true;
                    //计算充足不充足
                    if (mergeFormula != null)
                    {
                        int iNum = 0;
                        int iId = 0;
                        //玩家所拥有的某一材料的数量
                        for (int i = 0; i < mergeFormula.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                iId = mergeFormula[i];
                            }
                            if (i % 2 == 1)
                            {
                                iNum = mergeFormula[i];
                                int itemCount = GetItemCount(_playerMe.MaterialDetails, iId);
                                if (iNum > itemCount)
                                {
                                    valueEnough = false;
                                    break;
                                }
                            }
                        }
                    }
                    // At the cap engraveCost is 0, so gold cannot block there. The guide event
                    // fires only when both gold and materials suffice.
                    bool engraveEnable = (_playerMe.Gold >= engraveCost) && valueEnough;
                    if (engraveEnable)
                    {
                        Singleton<LJGuideEventManager>.GetSingleton.OnExclusiveCombingItemLevelStar();
                    }
                    // At the tier's top star there is nothing to preview, so the target portrait
                    // is hidden and imgWenHao is shown in its place.
                    if (exclusiveLevel == starCount)
                    {
                        exclusiveEquipInfo.imgWenHao.Visible = true;
                        exclusiveEquipInfo.objHeadPortrait.SetActive(false);
                    }
                    else
                    {
                        exclusiveEquipInfo.imgWenHao.Visible = false;
                        exclusiveEquipInfo.objHeadPortrait.SetActive(true);
                    }
                }
            }
        }
        /// <summary>
        /// 拥有任一合成材料时可以掠夺
        /// </summary>
        /// <returns></returns>
        private bool CanPlunderMaterial(LJDtPItemTab iTab)
        {
            // Keeps the highest held count among the MergeFormula ingredient keys in materialId,
            // despite its name. The result is true once any count is above zero. A null tab or an
            // empty formula gives false.
            if (iTab == null)
            {
                return false;
            }
            var materialId = 0;
            int itemCount = 0;
            foreach (var formulaTmp in iTab.MergeFormula)
            {
                itemCount = GetItemCount(_playerMe.MaterialDetails, formulaTmp.Key);
                if(itemCount > materialId)
                {
                    materialId = itemCount;
                }
            }
            if (materialId == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 进入掠夺界面
        /// </summary>
        /// <param name="obj"></param>
        private void OnCombiningMaterialClick(object obj)
        {
            // The sender is cast to LJUIButton, so this handler expects to be registered only on
            // buttons. userData must hold an integer id string.
            var sender = (LJUIButton)obj;
            var parentName = sender.cachedTransform.parent.gameObject.name;
            // Only buttons under the LJUIEngraveMaterialUpgrade parent must pass
            // CanPlunderMaterial, and failing it shows error 169. Buttons under any other parent
            // go straight to the fight.
            if (parentName == "LJUIEngraveMaterialUpgrade")
            {
                //进入某一材料的掠夺界面需要判定
                var iTab = _itemCfg.GetTab(int.Parse(sender.userData)) as LJDtPItemTab;
                if (!CanPlunderMaterial(iTab))
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(169, string.Empty);
                    return;
                }
            }
            // Stores the chosen id and openInCity = false on the shared LJUIDataExclusiveEquip
            // instance, then starts a plunder fight.
            LJUIDataExclusiveEquip.Instance.clickCombiningMaterialId = int.Parse(sender.userData);
            LJUIDataExclusiveEquip.Instance.openInCity = false;
            LJUIHelperFight.Instance.GoToFight(LJFightType.PlunderFight, string.Empty);
        }
        /// <summary>
        /// 刻印所需要的材料是否足够
        /// </summary>
        /// <returns></returns>
        private bool ExclusiveMaterialEnough()
        {
            int quality = 0;
            if (hero.Tab.ExclusiveEquipment != null)
            {
                foreach (List<int> list in hero.Tab.ExclusiveEquipment.Values)
                {
                    if (list.Count > 1 && list[1] == hero.ExclusiveEquipID)
                    {
                        break;
                    }
                    quality++;
                }
            }
            int stage = 1;
            for (int i = 0; i < (quality + 1); i++)
            {
                if (i == quality)
                {
                    stage += hero.EngraveLevel;
                }
                else
                {
                    LJDtPNumberSettingTab n = _numCfg.GetTab(i + 1) as LJDtPNumberSettingTab;
                    stage += n.EngraveCost.Count;
                }
            }
            List<int> mergeFormula = null;
            // The equipment is looked up again here, so this relies on hero.ExclusiveEquipID
            // having a table entry, as the display required.
            LJDtEquipTab equip = _equipCfg.GetTab(hero.ExclusiveEquipID) as LJDtEquipTab;
            if (equip.EngraveMaterial.ContainsKey(stage))
            {
                mergeFormula = equip.EngraveMaterial[stage];
            }
            bool valueEnough = true;
            //计算充足不充足
            if (mergeFormula != null)
            {
                int iNum = 0;
                int iId = 0;
                //玩家所拥有的某一材料的数量
                for (int i = 0; i < mergeFormula.Count; i++)
                {
                    if (i % 2 == 0)
                    {
                        iId = mergeFormula[i];
                    }
                    if (i % 2 == 1)
                    {
                        iNum = mergeFormula[i];
                        int itemCount = GetItemCount(_playerMe.MaterialDetails, iId);
                        if (iNum > itemCount)
                        {
                            valueEnough = false;
                            break;
                        }
                    }
                }
            }
            return valueEnough;
        }
        /// <summary>
        /// 刻印需要的充足金币
        /// </summary>
        /// <returns></returns>
        private bool ExclusiveMoneyEnough()
        {           
            int quality = 0;
            if (hero.Tab.ExclusiveEquipment != null)
            {
                foreach (List<int> list in hero.Tab.ExclusiveEquipment.Values)
                {
                    if (list.Count > 1 && list[1] == hero.ExclusiveEquipID)
                    {
                        break;
                    }
                    quality++;
                }
            }
            float engraveCost = 0;
            LJDtPNumberSettingTab num = _numCfg.GetTab(quality + 1) as LJDtPNumberSettingTab;
            int starCount = num.EngraveCost.Count;

            //刻印所需要的金币
            if (hero.EngraveLevel < starCount)
            {
                List<float> l = num.EngraveCost[(byte)(hero.EngraveLevel + 1)];
                if (l.Count > 0)
                {
                    engraveCost = l[0];
                }
            }
            return _playerMe.Gold >= engraveCost;
        }
        /// <summary>
        /// 刻印
        /// </summary>
        /// <param name="obj"></param>
        private void OnEngraveEquip(object obj)
        {
            // Materials are checked before gold, so a player short on both sees error 177.
            if (!ExclusiveMaterialEnough())
            {
                LJUIUtils.Instance.ShowUIErrorInfo(177, string.Empty);
                return;
            }
            if (!ExclusiveMoneyEnough())
            {
                LJUIUtils.Instance.ShowUIErrorInfo(178, string.Empty);
                return;
            }
            // Only the hero id is sent. The engrave level changes when OnDataChange receives
            // OPExclusiveUpStarNotice.
            LJDtPlayerMe.OPExclusiveUpStar op = new LJDtPlayerMe.OPExclusiveUpStar();
            op.HeroID = hero.Id;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                           new LJMsgDtOperation(
                                                               LJDataGlobal.IdDtPlayerMe,
                                                               new LJDtOperationParam[] { op }));
        }
        /// <summary>
        /// Leaves the engrave view by showing the exclusive panel and hiding the engrave and
        /// promotion panels.
        /// </summary>
        private void OnEngraveReturn(object obj)
        {
            gravePanel.Visible = false;
            exclusivePanel.Visible = true;
            promotionPanel.Visible = false;
        }
        #endregion

        #region Data Change

        private void resetCameraPosition() {
            // Sets modelCamera to the child named Camera and gives it a local scale equal to the
            // reciprocal of the UIRoot scale on each axis. This cancels the root's scaling when
            // the transforms in between are unscaled; for example, a root scale of 0.002 gives
            // 500.
            modelCamera = FindChild_Quick("Camera");
            UIRoot uIRoot = NGUITools.FindInParents<UIRoot>(cachedTransform.gameObject);
            Transform uiController = uIRoot.transform;
            modelCamera.localScale = new Vector3(
                1 / uiController.localScale.x,
                1 / uiController.localScale.y,
                1 / uiController.localScale.z
                );
        }

        /// <summary>
        /// Handles only LJDtPlayerMe changes and walks the params in order. changeType carries over
        /// between params and between calls. An up-star notice and a material detail play the
        /// engrave effect in whichever order they arrive. An improve notice plays the upgrade
        /// effect only when a material detail follows it. A material detail after neither notice
        /// redraws whichever of the engrave or promotion panel is visible.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                // The flag is cleared on every player data change, before any param is inspected.
                LJUIDataHero.Instance.isHeroUpGrade = false;
                for (int i = 0; i < changeParams.Count; i++)
                {

                    LJDtOperationParam param = changeParams[i];
                    if(param is LJDtPlayer.OPHeroImproveStarNotice || param is LJDtPlayer.OPHeroImproveQualityNotice)
                    {
                        // Star or quality improvements play the displayed hero's action animation
                        // on the skill layer of the current model.
                        string skill = LJUIDataHero.Instance.heroInfo.Tab.HeroAction;
                        currentModelEntity.entity.PlayAnim(skill, (byte)CrossFadeMode.None, 1f, (int)FighterAnimationLayer.Skill);
                    }
                    if (param is LJDtPlayerMe.OPExclusiveUpStarNotice)
                    {
                        LJDtPlayerMe.OPExclusiveUpStarNotice op = param as LJDtPlayerMe.OPExclusiveUpStarNotice;
                        // Looks up the hero named in the notice, which may not be the hero shown.
                        // This local hides the hero field inside the block.
                        LJDtHero hero = _playerMe.GetHero(op.HeroID);
                        hero.EngraveLevel = op.StrengthRank;
                        // If a material detail has already arrived, the pair is complete, so the
                        // effect plays here instead of waiting.
                        if (changeType == ChangeType.MaterialDetail)
                        {
                            PlayEngraveEffect();
                        }
                        changeType = ChangeType.UpStarNotice;
                    }
                    if (param is LJDtPlayerMe.OPExclusiveImproveNotice)
                    {
                        LJDtPlayerMe.OPExclusiveImproveNotice op =
                            param as LJDtPlayerMe.OPExclusiveImproveNotice;
                        LJDtHero hero = _playerMe.GetHero(op.HeroID);

                        // Picks the new exclusive equipment from the entry whose key equals the
                        // new equipment quality and whose first element does not exceed the hero's
                        // quality. If none matches, ExclusiveEquipID keeps its old value. The
                        // engrave level then restarts at 0 for the new item.
                        hero.EquipmentQuality = op.EquipEnum;
                        if (hero.Tab.ExclusiveEquipment != null)
                        {
                            foreach (KeyValuePair<int, List<int>> pair in hero.Tab.ExclusiveEquipment)
                            {
                                if (pair.Value != null && pair.Value.Count > 1
                                    && pair.Key == (int)hero.EquipmentQuality
                                    && (byte)hero.Quality >= pair.Value[0])
                                {
                                    hero.ExclusiveEquipID = pair.Value[1];
                                }
                            }
                        }
                        hero.EngraveLevel = 0;
                        changeType = ChangeType.ImproveNotice;
                    }
                    if (param is LJDtPlayerMe.OPExclusiveMaterialDetail)
                    {
                        LJDtPlayerMe.OPExclusiveMaterialDetail op = param as LJDtPlayerMe.OPExclusiveMaterialDetail;
                        // The notice seen last decides between an effect and a plain redraw.
                        // Setting MaterialDetail afterwards lets a later up-star notice play its
                        // effect itself.
                        if (changeType == ChangeType.UpStarNotice)
                        {
                            PlayEngraveEffect();
                        }
                        else if (changeType == ChangeType.ImproveNotice)
                        {
                            PlayUpgradeEffect();
                        }
                        else if (gravePanel.Visible)
                        {
                            OpenHeroExclusiveEquip();
                        }
                        else if (promotionPanel.Visible)
                        {
                            OpenHeroUpgradeEquip();
                        }
                        changeType = ChangeType.MaterialDetail;
                    }
                }
            }
        }
        #endregion
    }
}
