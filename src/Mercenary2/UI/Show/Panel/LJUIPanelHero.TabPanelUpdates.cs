/*
 * Fills the hero panel's views from hero state: the attribute list, the constellation (star piece)
 * view, the exclusive equipment engraving view and the upgrade-star red dot, and routes button
 * clicks to messages, guide events or other screens. SetData takes either hero data or upgrade
 * data; for hero data it stores heroData and runs the update methods, and for upgrade data it sets
 * the quality and star upgrade buttons. Each InitValue method finds its widgets by name and wires
 * their handlers, then calls its matching Update method, so the Update methods rely on those
 * cached fields already being filled. The update methods share the hero, starDots, exclusiveEquip,
 * starValue, nHeroQuality, TxShowing and isTop fields.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Character.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Logic.Guide;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Logic.Login;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public partial class LJUIPanelHero : LJUIPanel
    {
        /// <summary>
        /// 更新属性面板
        /// </summary>
        private void UpdateAttrPanel( LJUIDataHero data )
        {
            // If the attribute panel is missing or data is null, the method returns at once and
            // the existing list is left untouched.
            if ( attPanel == null || data == null )
                return;

            // The separator line is moved out of the list before the items are cleared, because
            // the delayed step below attaches it under one of those items.
            if ( propertyLineParent != null && trsLine != null )
                trsLine.parent = propertyLineParent;
            attScrollList.ClearItem();

            // The rows are rebuilt only when the stored heroData has hero info. The description
            // and location text come from the data parameter, while the property rows come from
            // the singleton.
            LJDtHero heroInfo = heroData.heroInfo;
            if ( heroInfo != null)
            {
                descLabel.SetTextByKeyWord( data.curHeroDesc, string.Empty, string.Empty );
                heroLocationLabel.SetTextByKeyWord( data.heroInfo.Tab.Orientation, string.Empty, string.Empty );
                List<HeroProperty> propertys = LJUIDataHero.Instance.property;
                // One row more than there are properties is created, and row index 3 stays blank
                // as a spacer. With 6 properties, rows 5Item0 to 5Item6 are made: rows 0–2 show
                // properties 0–2, row 3 is empty, and rows 4–6 show properties 3–5. This needs at
                // least three properties, so that row 3 is reached before the index runs past the
                // list.
                attScrollList.CreateItems(propertys.Count + 1, "5Item");
                int propertyValueIndex = 0; 
                for (int i = 0; i < propertys.Count + 1; i++ )
                {
                    // The item names follow prefix plus row index, for example "5Item4". The three
                    // labels in each row are found by that name.
                    string itemName = string.Format("{0}{1}", "5Item", i);
                    LJUILabel nameLabel = attScrollList.FindWidget<LJUILabel>(itemName, "1LJUILabelHeroInfo2");
                    LJUILabel valueLabel = attScrollList.FindWidget<LJUILabel>(itemName, "2LJUILabelHeroInfo2");
                    LJUILabel addLabel = attScrollList.FindWidget<LJUILabel>(itemName, "3LJUILabelHeroInfo2");
                    if ( i == 3 )
                    {
                        nameLabel.SetText( string.Empty );
                        valueLabel.SetText( string.Empty );
                        addLabel.SetText( string.Empty);
                    }
                    else
                    {
                        HeroProperty property = propertys[propertyValueIndex];
                        string pName = property.Name;

                        // Rows 0–2 get the text first with the "ffe345" colour argument. Every
                        // property row then gets it set again with empty colour arguments.
                        if (i < 3)
                        {
                            nameLabel.SetTextByKeyWord(pName, "ffe345", string.Empty);
                        }
                        nameLabel.SetTextByKeyWord(pName, string.Empty, string.Empty);
                        
                        valueLabel.SetText( property.Value );
                        addLabel.SetText( property.AddVal );
                        // The index moves forward only on property rows, so the spacer row uses up
                        // no property and later rows read one entry behind i.
                        propertyValueIndex++;
                    }
                }

                // One frame later the separator is attached to the spacer item (index 3, "5Item3")
                // at a fixed local offset of (-30, -13, 0). If that item or the line is missing,
                // nothing happens.
                LJBhvDelaySystem.Instance.DelayFrame( delegate
                {
                    GameObject go = attScrollList.GetChild(3, "5Item3");
                    if ( go != null && trsLine != null )
                    {
                        trsLine.parent = go.transform;
                        trsLine.localPosition = new Vector3(-30, -13, 0);
                    }
                } , 1 );
                // The scroll position is reset after the rows are rebuilt.
                attScrollList.ResetPosition();
            }
        }

        #region  更新显示

        private void UpdateConsPanel()
        {
            // Both the hero and the constellation panel must exist. Otherwise no star widget is
            // touched.
            if ( hero == null || constellationPanel == null )
                return;

            // The ten dots match the ten starDots entries filled by InitValueConsPanel. A dot is
            // lit when its index is below StarPiece, or always at five stars. With StarPiece 3,
            // dots 0–2 are lit, and dot 3 (the next piece) shows the effect, but only while the
            // panel is on top.
            for ( int i = 0; i < 10; ++i )
            {
                if ( i < (int)hero.StarPiece || hero.Star == StarEnum.Five )
                {
                    starDots[i].starDotLightBtn.Visible = true;
                }
                else
                {
                    starDots[i].starDotLightBtn.Visible = false;    
                }
                if (hero.StarPiece == i && hero.Star != StarEnum.Five && isTop)
                {
                    starDots[i].effect.SetActive(true);
                }
                else
                {
                    starDots[i].effect.SetActive(false); 
                }
            }
            // The label shows the next piece number, one-based: StarPiece 3 displays "4".
            labelHeroStarDot.SetText( (hero.StarPiece+1).ToString() );

            // The default state is restored first (upgrade button shown, consume shown, peak label
            // hidden); only the five-star branch overrides it.
            improveStarPieceBtn.Visible = true;
            improveStarPieceGrayBtn.Visible = false;
            objConsume.SetActive( true );
            labelStarPeak.Visible = false;
            // starValue holds the bonus table for the next star level (One uses StarValue2, Four
            // uses StarValue5). Five reuses StarValue5 and swaps the consume area for the peak
            // label. For any other star value, the field keeps its earlier table.
            if ( hero.Star == StarEnum.One )
            {
                starValue = hero.Tab.StarValue2;                
            }
            else if ( hero.Star == StarEnum.Two )
            {
                starValue = hero.Tab.StarValue3;
            }
            else if ( hero.Star == StarEnum.Three )
            {
                starValue = hero.Tab.StarValue4;
            }
            else if ( hero.Star == StarEnum.Four )
            {
                starValue = hero.Tab.StarValue5;
            }
            else if ( hero.Star == StarEnum.Five )
            {
                starValue = hero.Tab.StarValue5;
                objConsume.SetActive( false );
                labelStarPeak.Visible = true;
            }

            List< float > starList = null;

            // The entry is keyed by the next piece number. Its list is laid out as attribute type,
            // amount, then optionally a second type and amount. For example {3, 50} shows the
            // localized name of attribute 3 followed by "+50". If the lookup fails, both labels
            // keep their previous text.
            if ( starValue != null && starValue.TryGetValue((byte)(hero.StarPiece+1), out starList) && starList.Count >= 2 )
            {
                labelHeroStarProperty.SetText(LJUIUtils.Instance.GetString(((LJAttrTypeEnum)starList[0]).ToString()) + "+" + starList[1]);
                if ( starList.Count >= 4 )
                {
                    labelHeroStarProperty2.Visible = true;
                    labelHeroStarProperty2.SetText(LJUIUtils.Instance.GetString(((LJAttrTypeEnum)starList[2]).ToString()) + "+" + starList[3]);
                }
                else
                {
                    labelHeroStarProperty2.Visible = false;
                }
            }
            imgHeroIcon.SetIcon( hero.Tab.IconResId );            
            // The number-setting row for the current star gives the fragment cost, which is shown
            // as "owned/cost", for example "12/20".
            LJDtPNumberSettingTab tab = LJUIUtils.Instance.GetNumberSettingTab((byte)hero.Star);
            labelHeroFragmentCount.SetText( hero.CurFragmentCount + @"/" + tab.StarCost );

            // When there are enough fragments and the hero is below five stars: a hidden
            // constellation panel shows the red dot, while a visible panel hides it and shows the
            // button effect only when on top. In both visible cases TxShowing is set true.
            // Otherwise everything is cleared.
            if ( hero.CurFragmentCount >= tab.StarCost && hero.Star != StarEnum.Five)
            {
                if (constellationPanel != null)
                {
                    if (!constellationPanel.Visible)
                    {
                        UpStarRed.Visible = true;
                        StarBtnTx.gameObject.SetActive(false);
                        TxShowing = false;
                    }
                    else
                    {
                        UpStarRed.Visible = false;
                        if (isTop)
                        {
                            StarBtnTx.gameObject.SetActive(true);
                        }
                        TxShowing = true;
                    }
                }
            }
            else
            {
                UpStarRed.Visible = false;
                StarBtnTx.gameObject.SetActive(false);
                TxShowing = false;
            }

            // The hero's StarPiecePosID row supplies ten position values, applied to dots 1
            // through 10 in order. The star lines are then calculated after all positions are set.
            LJDtHeroStarPieceTab starPosTab = LJUIUtils.Instance.GetHeroStarPiece( hero.Tab.StarPiecePosID );
            SetStarPiecePos( starPosTab.StarPiecePos1, 1 );
            SetStarPiecePos( starPosTab.StarPiecePos2, 2 );
            SetStarPiecePos( starPosTab.StarPiecePos3, 3 );
            SetStarPiecePos( starPosTab.StarPiecePos4, 4 );
            SetStarPiecePos( starPosTab.StarPiecePos5, 5 );
            SetStarPiecePos( starPosTab.StarPiecePos6, 6 );
            SetStarPiecePos( starPosTab.StarPiecePos7, 7 );
            SetStarPiecePos( starPosTab.StarPiecePos8, 8 );
            SetStarPiecePos( starPosTab.StarPiecePos9, 9 );
            SetStarPiecePos( starPosTab.StarPiecePos10, 10 );

            CalculateStarLinePos();
        }

        private void InitValueConsPanel()
        {
            // The widgets are cached by their hierarchy names; every later constellation update
            // reads these fields.
            goStarPieceHint = this.FindChild_Quick("LJUILabelConstellationUP1", cachedTransform).gameObject;

            labelHeroStarDot = this.FindWidget_Quick<LJUILabel>("LJUILabelHeroCount", null);
            labelHeroStarProperty = this.FindWidget_Quick<LJUILabel>("LJUILabelHeroStar2", null);
            labelHeroStarProperty2 = this.FindWidget_Quick<LJUILabel>("LJUILabelHeroStar3", null);
            imgHeroIcon = this.FindWidget_Quick<LJUIImage>("LJUIImageheroIcon", null);
            improveStarPieceBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonHeroOpen", null);
            improveStarPieceGrayBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonHeroStarGray", null);
            labelHeroFragmentCount = this.FindWidget_Quick<LJUILabel>("LJUILabelCount", null);
            objConsume = this.FindChild_Quick("LJUIImageConsume", cachedTransform).gameObject;
            labelStarPeak = this.FindWidget_Quick<LJUILabel>("LJUILabelStarPeak", null);

            // The widget names use one-based numbers. Both the lit and the gray button of a dot
            // share OnStarDotBtnClick and carry the same one-based number as a string in userData,
            // so the handler receives "1" to "10".
            for ( int i = 0; i < 10; ++i )
            {
                int starDotIndex = i + 1;
                starDots[i] = new UIStarDotInfo();
                starDots[i].starDotLightBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonStarSpot" + starDotIndex, null);
                starDots[i].starDotLightBtn.Visible = false;
                starDots[i].starDotLightBtn.AddMsgHandler( OnStarDotBtnClick );
                starDots[i].starDotLightBtn.userData = starDotIndex.ToString();
                starDots[i].starDotGrayBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonDotstar" + starDotIndex, null);
                starDots[i].starDotGrayBtn.AddMsgHandler( OnStarDotBtnClick );
                starDots[i].starDotGrayBtn.userData = starDotIndex.ToString();
                starDots[i].starDotLineImg = this.FindWidget_Quick<LJUIImage>("LJUImageDotStarLine" + starDotIndex, null);
                // Each dot's effect object starts inactive. UpdateConsPanel turns on only the one
                // for the next piece.
                starDots[i].effect = FindChild("Tx_Stars" + starDotIndex, cachedTransform).gameObject;
                starDots[i].effect.SetActive(false);
            }
            labelStarPeak.Visible = false;

            addStoneBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonAddStone", null);
            addStoneBtn.AddMsgHandler(OnAddStoneBtnClick);
            improveStarPieceBtn.AddMsgHandler( OnImproveStarPieceBtnClick );

            // The button effect is null-checked only here.
            StarBtnTx = FindChild("TX_Xuankuanglong2", cachedTransform);
            if (StarBtnTx != null)
            {
                StarBtnTx.gameObject.SetActive(false);
            }

            // The first update runs only after all widgets and arrays are cached, since it indexes
            // starDots and uses the labels directly.
            UpdateConsPanel();
        }

        private void UpdateExclusivePanel()
        {
            if ( hero == null || exclusivePanel == null )
                return;
            // The table for the equipped exclusive item is looked up first.
            LJDtEquipTab tab = _equipCfg.GetTab(hero.ExclusiveEquipID) as LJDtEquipTab;

            #region 添加刻印

            // With no item equipped (ID 0), the first ExclusiveEquipment entry in dictionary order
            // is previewed instead. Its list holds a quality value at index 0 and an equipment ID
            // at index 1.
            if (hero.ExclusiveEquipID == 0)
            {
                if (hero.Tab.ExclusiveEquipment != null)
                {
                    foreach (KeyValuePair<int, List<int>> kv in hero.Tab.ExclusiveEquipment)
                    {
                        int exclusiveEquipID = kv.Value[1];
                        tab = _equipCfg.GetTab(exclusiveEquipID) as LJDtEquipTab;
                        break;
                    }
                }
            }

            if (tab != null)
            {
                exclusiveEquip.labelEquipName.SetTextByKeyWord(tab.Name, string.Empty, string.Empty);
                exclusiveEquip.imgExclusiveIcon.SetIcon(tab.IconResId);
                exclusiveEquip.imgExclusiveIcon.MakePixelPerfect();
                string exclusiveQuality = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, tab.Quality);
                exclusiveEquip.imgExclusiveQuality.SetSpriteByName(exclusiveQuality);

                // All five engrave stars and their gray backs are hidden before the counts for
                // this hero are applied.
                for (int i = 0; i < 5; ++i)
                {
                    exclusiveEquip.stars[i].Visible = false;
                    exclusiveEquip.starsGray[i].Visible = false;
                }
                int heroEngraveLevel = hero.EngraveLevel;
                // Engrave level N lights stars 0 to N-1; level 3 lights the first three. Levels
                // above five would index past the five-element arrays.
                for (int i = 0; i < heroEngraveLevel; ++i)
                {
                    exclusiveEquip.stars[i].Visible = true;
                }

                // The loop counts the entries before the one whose equipment ID matches, and
                // stores that entry's quality in nHeroQuality. If the match is the second of three
                // entries, the index is 1. If nothing matches, as when no item is equipped, the
                // index ends at the entry count and nHeroQuality keeps its previous value.
                int heroQualityIndex = 0;
                if (hero.Tab.ExclusiveEquipment != null)
                {
                    foreach (List<int> exclusiveInfo in hero.Tab.ExclusiveEquipment.Values)
                    {
                        if (exclusiveInfo.Count > 1 && exclusiveInfo[1] == hero.ExclusiveEquipID)
                        {
                            nHeroQuality = exclusiveInfo[0];
                            break;
                        }
                        heroQualityIndex++;
                    }
                }

                // Number-setting rows are one-based, so index 1 reads row 2. The count of that
                // row's EngraveCost entries is the highest engrave level, and that many gray stars
                // are shown.
                LJDtPNumberSettingTab numberSetting = _numCfg.GetTab(heroQualityIndex + 1) as LJDtPNumberSettingTab;
                int maxStarLevel = numberSetting.EngraveCost.Count;
                for (int i = 0; i < maxStarLevel; ++i)
                {
                    exclusiveEquip.starsGray[i].Visible = true;
                }

                // The factor sums the second value of each engrave cost entry from level 1 up to
                // the current level. With [x, 10] at level 1, [x, 15] at level 2, and level 2
                // reached, the factor is 25.
                float factor = 0;
                for (int i = 0; i < heroEngraveLevel; ++i)
                {
                    List<float> costList = numberSetting.EngraveCost[(byte)(i + 1)];
                    if (costList.Count > 1)
                    {
                        factor += costList[1];
                    }
                }

                for (int i = 0; i < 8; ++i)
                {
                    exclusiveEquip.propertyAddValues[i].Visible = false;
                    exclusiveEquip.propertyNames[i].Visible = false;
                    exclusiveEquip.propertyValues[i].Visible = false;
                }
                int propertyIndex = 0;

                // At factor 0 no bonus label is shown. Otherwise each enhance value is scaled by
                // the factor as a percentage: 40 with factor 25 gives 10, and since 100 % 10 is 0
                // it prints "+ 10". A result of 10.5 gives 105 % 10 = 5, so it prints "+ 10.5"
                // with one decimal.
                foreach (KeyValuePair<byte, float> kv in tab.EnhanceAttr)
                {
                    if (factor == 0)
                    {
                        break;
                    }
                    float ff = (kv.Value) * factor / 100;
                    if (ff * 10 % 10 == 0)
                    {
                        exclusiveEquip.propertyAddValues[propertyIndex].SetText("+ " + ff.ToString());
                    }
                    else
                    {
                        exclusiveEquip.propertyAddValues[propertyIndex].SetText("+ " + ff.ToString("#0.0"));
                    }
                    exclusiveEquip.propertyAddValues[propertyIndex].Visible = true;
                    propertyIndex++;
                }

                // diff starts at 1, adds the full EngraveCost count for every quality row below
                // the hero's index, then adds the current engrave level. With index 2, rows 1 and
                // 2 holding 5 entries each, and level 3: 1 + 5 + 5 + 3 = 14.
                int diff = 1;

                for (int i = 0; i < heroQualityIndex + 1; ++i)
                {
                    if (i == heroQualityIndex)
                    {
                        diff += heroEngraveLevel;
                    }
                    else
                    {
                        LJDtPNumberSettingTab numberCfg = _numCfg.GetTab(i + 1) as LJDtPNumberSettingTab;
                        diff += numberCfg.EngraveCost.Count; 
                    }
                }


                propertyIndex = 0;
                // The base attributes fill the name and value rows from the top. The table must
                // hold no more than the eight cached rows.
                foreach (KeyValuePair<byte, float> kv in tab.AttrTypes)
                {
                    exclusiveEquip.propertyNames[propertyIndex].SetText(LJUIUtils.Instance.GetString(((LJAttrTypeEnum)kv.Key).ToString()));
                    exclusiveEquip.propertyValues[propertyIndex].SetText(kv.Value.ToString()); 
                    exclusiveEquip.propertyNames[propertyIndex].Visible = true;
                    exclusiveEquip.propertyValues[propertyIndex].Visible = true;
                    propertyIndex++;
                }
                exclusiveEquip.labelCanEngrave.Visible = CanEngraveOrNot(nHeroQuality, tab, heroEngraveLevel, maxStarLevel, diff);
                exclusiveEquip.labelCanEvolve.Visible = CanEvolveOrNot();

                // Below the game master's EffectQuality, the "upgrade valid" hint replaces the
                // promote section. The same threshold makes OnOpenExclusiveEquip return early.
                if ( (byte)hero.Quality < LJUIUtils.Instance.GetGameMasterTab().EffectQuality )
                {
                    exclusiveEquip.labelUpgradeValid.Visible = true;
                    exclusiveEquip.objPromoteNature.SetActive(false);
                }
                else
                {
                    exclusiveEquip.labelUpgradeValid.Visible = false;
                    exclusiveEquip.objPromoteNature.SetActive(true);
                }
            }

            #endregion
        }

        private void InitValueExclusivePanel()
        {
            #region 添加刻印

            // The exclusive equipment widgets are cached by name, and the rise-star and upgrade
            // buttons get their click handlers here.
            exclusiveEquip.imgExclusiveIcon = this.FindWidget_Quick<LJUIImage>("LJUIImageIconEquip", null);

            exclusiveEquip.imgExclusiveQuality = this.FindWidget_Quick<LJUIImage>("LJUIImageEngraveEquip", null);
            exclusiveEquip.labelEquipName = this.FindWidget_Quick<LJUILabel>("LJUILabelEngraveName", null);
            exclusiveEquip.labelCanEngrave = this.FindWidget_Quick<LJUILabel>("LJUILabelCanEngrave", null);
            exclusiveEquip.labelCanEvolve = this.FindWidget_Quick<LJUILabel>("LJUILabelCanEvolve", null);
            exclusiveEquip.labelUpgradeValid = this.FindWidget_Quick<LJUILabel>("LJUILabelUpgradeValid", null);

            exclusiveEquip.objPromoteNature = FindChild_Quick("LJUIPromoteNature", cachedTransform).gameObject;

            exclusiveEquip.equipBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonEquip", null);

            exclusiveEquip.equipEngraveRiseStarBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonEngraveRiseStar", null);
            exclusiveEquip.equipEngraveRiseStarBtn.AddMsgHandler( OnOpenExclusiveRiseStar );

            exclusiveEquip.equipEngraveUpgradeBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonEngraveUpgrade", null);
            exclusiveEquip.equipEngraveUpgradeBtn.AddMsgHandler( OnOpenEngraveUpgrade );

            // The arrays are sized here, five engrave stars and eight property rows, matching the
            // loop bounds used in UpdateExclusivePanel. Every element starts hidden.
            exclusiveEquip.stars = new LJUIImage[5];
            exclusiveEquip.starsGray = new LJUIImage[5];
            for ( int i = 0; i < 5; ++i )
            {
                exclusiveEquip.stars[i] = this.FindWidget_Quick<LJUIImage>("LJUIImageEnemyStar" + (i + 1), null);
                exclusiveEquip.stars[i].Visible = false;
                exclusiveEquip.starsGray[i] = this.FindWidget_Quick<LJUIImage>("LJUIImageStarGray" + (i + 1), null);
                exclusiveEquip.starsGray[i].Visible = false;
            }

            exclusiveEquip.propertyNames = new LJUILabel[8];
            exclusiveEquip.propertyValues = new LJUILabel[8];
            exclusiveEquip.propertyAddValues = new LJUILabel[8];
            for ( int i = 0; i < 8; ++i )
            {
                exclusiveEquip.propertyNames[i] = this.FindWidget_Quick<LJUILabel>("LJUILabelEngrave" + (i+1), null);
                exclusiveEquip.propertyValues[i] = this.FindWidget_Quick<LJUILabel>("LJUILabelCount" + (i + 1), null);
                exclusiveEquip.propertyAddValues[i] = this.FindWidget_Quick<LJUILabel>("LJUILabelUpgradeNature" + (i + 1), null);
                exclusiveEquip.propertyNames[i].Visible = false;
                exclusiveEquip.propertyValues[i].Visible = false;
                exclusiveEquip.propertyAddValues[i].Visible = false;
            }
            // The engrave values are set up before the first update, which runs last so that it
            // sees every cached widget.
            IntialEngaraveValues();
            UpdateExclusivePanel();
            #endregion
        }

        private void UpdateHeroConstellation()
        {
            // Without a constellation panel only the red dot and TxShowing are set, and no effect
            // object is touched. TxShowing follows the same fragment test used for the red dot.
            if (constellationPanel == null)
            {
                if (hero != null)
                {
                    LJDtPNumberSettingTab tab = LJUIUtils.Instance.GetNumberSettingTab((byte)hero.Star);

                    if (hero.CurFragmentCount >= tab.StarCost && hero.Star != StarEnum.Five)
                    {
                        UpStarRed.Visible = true;
                        TxShowing = true;
                    }
                    else
                    {
                        UpStarRed.Visible = false;
                        TxShowing = false;
                    }

                }
            }
            else
            {
                // With a panel present, this mirrors the red-dot block of UpdateConsPanel; this
                // branch reads hero without checking it for null.
                LJDtPNumberSettingTab tab = LJUIUtils.Instance.GetNumberSettingTab((byte)hero.Star);

                if (hero.CurFragmentCount >= tab.StarCost && hero.Star != StarEnum.Five)
                {
                    if (constellationPanel != null)
                    {
                        if (!constellationPanel.Visible)
                        {
                            UpStarRed.Visible = true ;
                            StarBtnTx.gameObject.SetActive(false);
                            TxShowing = false ;
                        }
                        else
                        {
                            UpStarRed.Visible = false;
                            if (isTop)
                            {
                                StarBtnTx.gameObject.SetActive(true);
                            }
                            TxShowing = true;
                        }
                    }
                }
                else
                {
                    UpStarRed.Visible = false;
                    StarBtnTx.gameObject.SetActive(false);
                    TxShowing = false;
                }
            }
        }
        #endregion

        #region

        /// <summary>
        /// 模型按钮点击事件
        /// </summary>
        void OnModelBtnClick( object obj )
        {
            // The click is only forwarded as a panel message; the listener does the work.
            SendMessage(ModelBtnClickEvent);
        }

        /// <summary>
        /// 技能
        /// </summary>
        void OnSkillBuyBtnClick( object obj )
        {
            // The click is forwarded as a panel message.
            SendMessage(SkillBuyBtnClickEvent);
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        void OnHeroDanceBtnClick( object obj )
        {
            // A new animation starts only when a model entity exists and nothing is already
            // playing, so repeated clicks do not cut into a running one.
            if ( currentModelEntity != null && currentModelEntity.entity != null )
            {
                if ( !currentModelEntity.IsAnyAnimPlaying() )
                {
                    // NGUITools.RandomRange includes both ends, so each of the five animations is
                    // picked with equal chance.
                    int index = NGUITools.RandomRange(1, 5);

                    if ( index == 1 )
                        currentModelEntity.PlayAnimVicotry();
                    if ( index == 2 )
                        currentModelEntity.PlayAnimFight1();
                    if ( index == 3 )
                        currentModelEntity.PlayAnimFight2();
                    if ( index == 4 )
                        currentModelEntity.PlayAnimFight3();
                    if ( index == 5 )
                        currentModelEntity.PlayAnimFight4();
                }
            }
                
        }

        void OnImproveStarPieceBtnClick( object obj )
        {
            // The star-piece upgrade click is forwarded as a message, handled outside this panel.
            SendMessage(ImproveStarPieceBtnClickEvent);
        }

        void OnOpenExclusiveEquip( object obj )
        {
            // Heroes below EffectQuality cannot open this screen. Otherwise the stored
            // exclusive-equipment record is cleared, the hero id is saved, and the plunder fight
            // screen opens.
            if ( (byte)hero.Quality < LJUIUtils.Instance.GetGameMasterTab().EffectQuality )
                return;

            if ( LJUIDataExclusiveEquip.Instance.UIRecord != null )
            {
                LJUIDataExclusiveEquip.Instance.UIRecord.Clear();
            }
            LJUIDataExclusiveEquip.Instance.clickHeroId = hero.Id;
            LJUIHelperFight.Instance.GoToFight( LJFightType.PlunderFight, string.Empty );
        }

        void OnOpenExclusiveRiseStar( object obj )
        {
            // With no exclusive item equipped, neither the screen nor the guide event is
            // triggered.
            if ( hero.ExclusiveEquipID == 0 )
                return;

            // The screen opens first. The guide event fires only when both material and money are
            // enough.
            OpenHeroExclusiveEquip();
            if ( ExclusiveMaterialEnough() && ExclusiveMoneyEnough() )
            {
                Singleton<LJGuideEventManager>.GetSingleton.OnExclusiveCombingItemLevelStar();
            }
        }

        void OnOpenEngraveUpgrade( object obj )
        {
            // With no item equipped, nothing happens. Otherwise the upgrade view opens, and the
            // guide event fires when CheckImprove(false) passes.
            if ( hero.ExclusiveEquipID == 0 )
                return;
            OpenHeroUpgradeEquip();
            if ( CheckImprove( false ) )
            {
                Singleton<LJGuideEventManager>.GetSingleton.onExclusiveEquipLevelUp();
            }
        }
        #endregion

        /// <summary>
        /// 设置数据
        /// </summary>
        public override bool SetData( LJUIData data )
        {
            // Nothing is updated unless the base accepts the data. Once it does, the method
            // returns true for any data type, including types matched by neither branch.
            if ( base.SetData(data) )
            {
                if (data is LJUIDataHero)
                {
                    // The stored heroData is what UpdateAttrPanel later reads its hero info from.
                    heroData = data as LJUIDataHero;
                    if ( attPanel != null )
                    {
                        attScrollList.ResetPosition();
                    }

                    UpdateHeroBaseInfo(heroData);
                    UpdateHeroSkill(heroData);
                    UpdateHeroProperty(heroData);
                    UpdateHeroConstellation();
                    // A hero level-up plays its animation in place of the equipment refresh. The
                    // star-up animation is checked separately, so both can play from one call.
                    if ( heroData.isHeroUpGrade )
                    {
                        PlayTxAnimation_HeroUp();
                    }
                    else
                    {
                        UpdateHeroEquip(heroData);
                    }
                    if ( heroData.isHeroStarUp )
                    {
                        PlayTxAnimation_StarUp();
                    }

                    if (heroData.isShowShortCut)
                    {
                        shortCutBtn.SetEnable(true);
                    }
                    else
                    {
                        shortCutBtn.SetEnable(false);
                    }

                    if (heroData.isPlayAddSkillSound && addSkillSound!=null)
                    {
                        addSkillSound.Play();
                    }

                    // The equipment effect is turned off and then on again, so it is re-enabled
                    // even if it was already active.
                    if (LJUIDataHero.Instance.isEquipChange)
                    {
                        UIUtils.SetActive(equipEffect.gameObject, false);
                        UIUtils.SetActive(equipEffect.gameObject, true);
                    }
                }
                if (data is LJUIDataUpgrade)
                {
                    // At max quality all three quality widgets are hidden. Otherwise exactly one
                    // of the gray or active upgrade buttons shows, depending on
                    // IsCanUpgradeQuality.
                    if ( LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsMaxQuality)
                    {
                        upgradeQualityBtn.Visible = false;
                        canUpgradeQualityBtn.Visible = false;
                        labelUpgradeQualityLevel.Visible = false;
                    }
                    else
                    {
                        upgradeQualityBtn.Visible = !LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsCanUpgradeQuality;
                        canUpgradeQualityBtn.Visible = LJUIDataUpgrade.Instance.UpgradeQualityProperty.IsCanUpgradeQuality;
                        // The guide event and the button effect follow the active button. The
                        // effect is changed only while the panel is on top.
                        if (canUpgradeQualityBtn.Visible)
                        {
                            Singleton<LJGuideEventManager>.GetSingleton.OnHeroAdd();
                        }

                        if (isTop)
                        {
                            ButtonEvolveOpenEffect.gameObject.SetActive(canUpgradeQualityBtn.Visible);
                        }
                        labelUpgradeQualityLevel.Visible = false;
                        // The level hint is shown only when the equipment condition is met but the
                        // level condition is not, and it is given the minimum level required.
                        if (CheckUpgradeQualityEquipCondition() && !CheckUpgradeQualityLevelCondition())
                        {
                            int minLevel = GetUpgradeQualityLimitLevel();
                            labelUpgradeQualityLevel.Visible = true;
                            labelUpgradeQualityLevel.SetTextByKeyWord("HeroUpgrade", minLevel.ToString(), string.Empty);
                        }
                    }
                    
                    // The star buttons follow the same pattern: both hidden at max star, otherwise
                    // one shown according to IsCanUpgradeStar.
                    if (LJUIDataUpgrade.Instance.UpgradeStarProperty.IsMaxStar)
                    {
                        upgradeStarBtn.Visible = false;
                        canUpgradeStarBtn.Visible = false;
                    }
                    else
                    {
                        upgradeStarBtn.Visible = !LJUIDataUpgrade.Instance.UpgradeStarProperty.IsCanUpgradeStar;
                        canUpgradeStarBtn.Visible = LJUIDataUpgrade.Instance.UpgradeStarProperty.IsCanUpgradeStar;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
