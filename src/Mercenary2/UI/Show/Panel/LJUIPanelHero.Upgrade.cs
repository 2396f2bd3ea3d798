/*
 * Drives the upgrade and engrave parts of the hero panel. It covers the skill-point countdown, the
 * checks and request for promoting a hero's exclusive equipment to the next tier, and the
 * promotion screen that previews current stats, required materials and attributes still locked.
 * IntialUpgradeValues binds the promotion widgets once. OpenHeroUpgradeEquip refills them from the
 * hero, the equipment and number-setting tables and the player's materials. OnExclusiveImprove
 * runs CheckImprove before sending the promote request to the data layer. The effect methods play
 * an animation while UI input is disabled, then on a shared timer rebuild the matching view and
 * re-enable input.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	//英雄面板
	public partial class LJUIPanelHero : LJUIPanel
	{
        /// <summary>
        /// Forces a widget fully opaque. It uses the UIRect on the transform itself, or else the
        /// first UIRect found among its children.
        /// </summary>
        private void resetAlpha(Transform trans)
        {
            // GetComponent returns only a rect on this exact object, so a container whose visible
            // part is a child falls through to the child search.
            UIRect rect = trans.GetComponent<UIRect>();
            if(rect == null)
            {
                rect = trans.GetComponentInChildren<UIRect>();
            }
            rect.alpha = 1;
        }

        /// <summary>
        /// Rewinds the six alpha tweens kept in tweenAlphaMap so they can replay from the start.
        /// </summary>
        private void TweenAlphaResetToBeginning()
        {
            // Does nothing unless exactly six entries exist, because the loop below reads entries
            // 0 to 5 directly.
            if (tweenAlphaMap.Count != 6)
            {
                return;
            }

            for (int i = 0; i < 6; i++)
            {
                // Null entries are skipped, so a partly bound set of tweens still resets the rest.
                if (tweenAlphaMap[i] != null)
                {
                    tweenAlphaMap[i].ResetToBeginning();
                }
            }
        }

		#region ABOUT SKILL
		//倒计时计数器
		private void UpdateTimer(object obj)
		{
			// Elapsed time since the last recovery stamp. It stays zero when no stamp exists, and
			// that case takes the "full" branch below anyway.
			var span = TimeSpan.Zero;
			if (LJUIDataHero.Instance.PlayerSP.RecoveryTime.HasValue)
			{
				span = LJTime.ServerTime - LJUIDataHero.Instance.PlayerSP.RecoveryTime.Value;
			}
            
            //如果是体力值满了，计算时间失效，则是已点数显示状态
            if (LJUIDataHero.Instance.PlayerSP.LeftPoint >= LJUIDataHero.Instance.PlayerSP.TotalPoint ||
                !LJUIDataHero.Instance.PlayerSP.RecoveryTime.HasValue)
            {
				// Stops the countdown because nothing is recovering. Setting -1 marks that no
				// timer is running, so another part of the panel can start a fresh one.
				CancelTimer(timerId);
				timerId = -1;
				// The "full" state shows only the remaining-points label and hides the buy button
				// and both countdown labels.
				skillPointLabel.SetTextByKeyWord("SurplusSkillPoint",LJUIDataHero.Instance.PlayerSP.LeftPoint.ToString(),string.Empty);
                skillPointLabel.SetVisible(true);
				skillBuyBtn.Visible = false;
				labelSkillPointInfo.SetVisible(false);
                labelSkillPointInfo2.SetVisible(false);
            }
            else
            {
				string tmpStr = LJUIUtils.Instance.GetString("SurplusSkillPoint", LJUIDataHero.Instance.PlayerSP.LeftPoint.ToString());
                // Time left in the current recovery cycle, built from the minute and second parts
                // of the elapsed span. Example: delta 30 and span 12m20s give minutes = 30 - 12 -
                // 1 = 17 and seconds = 60 - 20 = 40, so 17:40 is left of the 30-minute cycle.
                int minutes = LJUIDataHero.Instance.PlayerSP.SkillRecoveryDelta - span.Minutes % LJUIDataHero.Instance.PlayerSP.SkillRecoveryDelta - 1;
                int seconds = 60 - span.Seconds;
                // When span.Seconds is 0, seconds is 60, and the TimeSpan constructor carries that
                // into one extra minute.
                var time = new TimeSpan(0, minutes, seconds);
                // With no points left, the panel swaps the points label for the countdown and
                // offers the buy button. A negative count is first clamped to zero in the shared
                // player data.
                if (LJUIDataHero.Instance.PlayerSP.LeftPoint <= 0)
                {
                    if (LJUIDataHero.Instance.PlayerSP.LeftPoint < 0)
                    {
                        LJUIDataHero.Instance.PlayerSP.LeftPoint = 0;
                    }
					labelSkillPointInfo.SetVisible(true);
                    labelSkillPointInfo2.SetVisible(true);
					labelSkillPointInfo.SetText(LJUIUtils.Instance.GetCountDownTime(time), 0);
					skillPointLabel.SetVisible(false);
					skillBuyBtn.Visible = true;
                }
                else
                {
					// Points remain while recovery is still running, so the count is shown and the
					// countdown and buy controls stay hidden.
					skillBuyBtn.Visible = false;
					labelSkillPointInfo.SetVisible(false);
                    labelSkillPointInfo2.SetVisible(false);
					skillPointLabel.SetVisible(true);
					skillPointLabel.SetTextByKeyWord("SurplusSkillPoint",LJUIDataHero.Instance.PlayerSP.LeftPoint.ToString(),string.Empty);
                }
            }
		}
		#endregion

        #region SkillTimerAndFuture
		/// <summary>
		/// Forwards the shortcut button click as the panel's equip-shortcut event, so the handling
		/// stays with whatever subscribes to it.
		/// </summary>
		private void OnShortCutBtnClick(object obj)
		{
			SendMessage(EquipShortCutBtnClickEvent);
		}

		/// <summary>
		/// Forwards the fetter button click as the panel's fetter event.
		/// </summary>
		private void OnClickFetter(object obj)
		{
			SendMessage(FeterBtnEventClick);
		}
        #endregion
        #region Improve

        /// <summary>
        /// Returns true only when every equipment entry on the hero has EquipState 0. A hero with
        /// no entries passes.
        /// </summary>
        private bool CheckUpgradeQualityEquipCondition()
        {
            foreach (var equip in LJUIDataHero.Instance.heroInfo.Eqipments)
            {
                if (equip.Value.EquipState != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the hero's level is at least the level the table requires for the next
        /// quality. Example: level 40 against a limit of 45 fails.
        /// </summary>
        private bool CheckUpgradeQualityLevelCondition()
        {
            ushort currLevel = LJUIDataHero.Instance.heroInfo.Level;
            int limitLevel = GetUpgradeQualityLimitLevel();
            if (currLevel < limitLevel)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up the level needed to reach the next quality. The key is the current quality plus
        /// one, e.g. quality 2 reads key 3. The byte addition wraps 255 to 0.
        /// </summary>
        private int GetUpgradeQualityLimitLevel()
        {
            byte currDelLevel = (byte) LJUIDataHero.Instance.heroInfo.Quality;
            byte nextLevel = (byte) (currDelLevel + 1);
            ushort limitLevel = 65535;
            LJUIDataHero.Instance.heroInfo.Tab.QualityLevel.TryGetValue(nextLevel, out limitLevel);
            return limitLevel;
        }

        /// <summary>
        /// Pairs a byte key with a float value.
        /// </summary>
        private class EquipHintsInfo
        {
            public byte key { get; set; }

            public float value { get; set; }
        }

		#endregion


		#region EngraveUpgrade

		//框边点容器
		private class UIStarDotInfo
		{
            /// <summary>
            /// The two star-dot buttons are only dereferenced in Destroy, not destroyed, because
            /// their lifetime is left to the widget hierarchy.
            /// </summary>
            public LJUIButton starDotLightBtn;
            public LJUIButton starDotGrayBtn;
            public LJUIImage starDotLineImg;
            public GameObject effect;

            #region 释放函数
            /// <summary>
            /// Releases the dot's references. The line image is torn down through its own Destroy,
            /// and the effect GameObject through Unity's Object.Destroy, which removes it at the
            /// end of the current frame.
            /// </summary>
            public void Destroy()
            {
                starDotLightBtn = null;
                starDotGrayBtn = null;

                if (starDotLineImg != null)
                {
                    starDotLineImg.Destroy();
                    starDotLineImg = null;
                }

                if (effect != null)
                {
                    UnityEngine.Object.Destroy(effect);
                    effect = null;
                }
                
            }
            #endregion
        }

        //装备基础信息容器
        private partial class ExclusiveEquipBaseInfo
        {
            public LJUIImage imgExclusiveIcon;                      //专属装备的icon
            public LJUIImage imgExclusiveQuality;                   //专属装备的quality
            /// <summary>
            /// Parallel star arrays: lit stars show reached levels, and gray stars show the
            /// available slots behind them.
            /// </summary>
            public LJUIImage[] stars;
            public LJUIImage[] starsGray;
            public LJUILabel labelEquipName;                        //专属装备的名称
            public LJUILabel labelCanEngrave;
            public LJUILabel labelCanEvolve;
            public LJUILabel[] propertyNames;                       //专属装备属性名称
            public LJUILabel[] propertyValues;                      //专属装备属性数值
            public LJUILabel[] propertyAddValues;                   //专属装备属性+数值
            public LJUIButton equipBtn;                             //装备（ 升级、 替换）按钮
            public LJUIButton equipEngraveRiseStarBtn;              //刻印按钮
            public LJUIButton equipEngraveUpgradeBtn;               //升级按钮
            public LJUILabel labelUpgradeValid;                      //达到培养上限，升级暂未开放
            public GameObject objPromoteNature;			//强化属性的图标
        }
        #endregion

        #region Improve
        //初始化升星界面的控件
        private void IntialUpgradeValues()
        {
            // The guard makes the widget lookups and handler registration run only once per panel,
            // so repeated opens don't stack duplicate click handlers.
            if (InitUpgradeValues)
            {
                return;
            }
            InitUpgradeValues = true;
            promotionPanel.Visible = true;

            // Builds the container for the promotion screen. exclusiveEquipNow holds the current
            // equipment column and exclusiveEquipNew the target column.
            UpgradeEquipInfo = new ExclusiveEquipInfo();
            UpgradeEquipInfo.exclusiveEquipNow = new ExclusiveEquip();
            UpgradeEquipInfo.exclusiveEquipNow.imgExclusiveIcon = FindWidget<LJUIImage>("LJUIImageIconHeadPromotion");
            UpgradeEquipInfo.exclusiveEquipNow.imgExclusiveQuality = FindWidget<LJUIImage>("LJUIImageHeadPromotion");
            UpgradeEquipInfo.exclusiveEquipNow.labelEquipName = FindWidget<LJUILabel>("LJUILabelNameHero");
            // Five attribute and star slots are bound to widgets whose names end in 1 to 5. All
            // start hidden until OpenHeroUpgradeEquip decides which ones to show.
            UpgradeEquipInfo.exclusiveEquipNow.propertyNames = new LJUILabel[5];
            UpgradeEquipInfo.exclusiveEquipNow.propertyValues = new LJUILabel[5];
            UpgradeEquipInfo.exclusiveEquipNow.propertyAddValues = new LJUILabel[5];
            UpgradeEquipInfo.exclusiveEquipNow.stars = new LJUIImage[5];
            UpgradeEquipInfo.exclusiveEquipNow.starGray = new LJUIImage[5];
            for (int j = 0; j < 5; j++)
            {
                UpgradeEquipInfo.exclusiveEquipNow.propertyNames[j] = FindWidget<LJUILabel>("LJUILabelEngravePromotion" + (j + 1));
                UpgradeEquipInfo.exclusiveEquipNow.propertyValues[j] = FindWidget<LJUILabel>("LJUILabelPromotion" + (j + 1));
                UpgradeEquipInfo.exclusiveEquipNow.propertyNames[j].Visible = false;
                UpgradeEquipInfo.exclusiveEquipNow.stars[j] = FindWidget<LJUIImage>("LJUIImageUpgradeStar" + (j + 1));
                UpgradeEquipInfo.exclusiveEquipNow.starGray[j] = FindWidget<LJUIImage>("LJUIImageUpgradeStarGray" + (j + 1));
                UpgradeEquipInfo.exclusiveEquipNow.stars[j].Visible = false;
                UpgradeEquipInfo.exclusiveEquipNow.starGray[j].Visible = false;
            }

            // The target column needs only its icon, frame, name and five value labels. Its value
            // labels start hidden.
            UpgradeEquipInfo.exclusiveEquipNew = new ExclusiveEquip();
            UpgradeEquipInfo.exclusiveEquipNew.imgExclusiveIcon = FindWidget<LJUIImage>("LJUIImageIconTargetHeadPortraitPromotion");
            UpgradeEquipInfo.exclusiveEquipNew.imgExclusiveQuality = FindWidget<LJUIImage>("LJUIImageTargetHeadPortraitPromotion");
            UpgradeEquipInfo.exclusiveEquipNew.labelEquipName = FindWidget<LJUILabel>("LJUILabelHeadPortraitHeroName");
            UpgradeEquipInfo.exclusiveEquipNew.propertyNames = new LJUILabel[5];
            UpgradeEquipInfo.exclusiveEquipNew.propertyValues = new LJUILabel[5];
            for (int j = 0; j < 5; j++)
            {
                UpgradeEquipInfo.exclusiveEquipNew.propertyValues[j] = FindWidget<LJUILabel>("LJUILabelAdditionPromotion" + (j + 1));
                UpgradeEquipInfo.exclusiveEquipNew.propertyValues[j].Visible = false;
            }

            // Material buttons 1 to 4 are bound here. Each click goes to OnCombiningMaterialClick,
            // and each button stays hidden until the material loop in OpenHeroUpgradeEquip fills
            // it with an item ID in userData.
            UpgradeEquipInfo.exclusiveMaterial = new ExclusiveMaterial[5];
            for (int j = 0; j < 4; j++)
            {
                UpgradeEquipInfo.exclusiveMaterial[j] = new ExclusiveMaterial();
                UpgradeEquipInfo.exclusiveMaterial[j].btnExclusiveMaterial = FindWidget<LJUIButton>("LJUIButtonEngraveUpgrade" + (j + 1));
                UpgradeEquipInfo.exclusiveMaterial[j].btnExclusiveMaterial.AddMsgHandler(OnCombiningMaterialClick);
                UpgradeEquipInfo.exclusiveMaterial[j].imgExclusiveMaterialIcon = FindWidget<LJUIImage>("LJUIImageIconUpgrade" + (j + 1));
                UpgradeEquipInfo.exclusiveMaterial[j].imgExclusiveMaterialQuality = FindWidget<LJUIImage>("LJUIImageEngraveUpgrade" + (j + 1));
                UpgradeEquipInfo.exclusiveMaterial[j].labelMaterialCount = FindWidget<LJUILabel>("LJUILabelUpgrade" + (j + 1));
                UpgradeEquipInfo.exclusiveMaterial[j].btnExclusiveMaterial.Visible = false;
                UpgradeEquipInfo.exclusiveMaterial[j].imgRedPoint = FindWidget<LJUIImage>("LJUIImageRedPointUpgrade" + (j + 1));
                UpgradeEquipInfo.exclusiveMaterial[j].imgRedPoint.Visible = false;
            }

            // UpgradeMax and TargetHeadPortraitPromotion are toggled against each other later. One
            // shows the next-tier portrait, the other marks that no further tier exists.
            UpgradeMax = FindChild("LJUIImagePromotionIcon", cachedTransform, false).gameObject;
            TargetHeadPortraitPromotion = FindChild("LJUIButtonTargetHeadPortraitPromotion", cachedTransform, false).gameObject;

            // The return button goes back through OnEngraveReturn, and the upgrade-star button
            // triggers the promote request.
            UpgradeEquipInfo.backBtn = FindWidget<LJUIButton>("LJUIButtonReturn");
            UpgradeEquipInfo.backBtn.AddMsgHandler(OnEngraveReturn);
            UpgradeEquipInfo.UpgradeStarBtn = FindWidget<LJUIButton>("LJUIButtonUpgradeStar");
            UpgradeEquipInfo.UpgradeStarBtn.AddMsgHandler(OnExclusiveImprove);
            // These two labels are shown only when a locked attribute preview lands in slot 2 or
            // slot 3.
            UpgradeEquipInfo.labelPurpleOpen = FindWidget<LJUILabel>("LJUILabelPromotion1");
            UpgradeEquipInfo.labelOrangeOpen = FindWidget<LJUILabel>("LJUILabelPromotion2");
        }

        // 检测能不能合成专属装备，如果不能合成，需要提示失败的原因 
        private bool CheckImprove(bool showError)
        {
            // curQualityLevelKey and mid come from the tier after the hero's current exclusive
            // equipment: the quality that tier requires and its equipment ID.
            // targetQualityLevelKey counts the tiers before the current one and selects the
            // number-setting row.
            int curQualityLevelKey = 0;
            int mid = 0;
            int targetQualityLevelKey = 0;
            bool isFirst = false;

            if (hero.Tab.ExclusiveEquipment != null)
            {
                // Walks the tiers in the order the collection yields them. Example: tiers
                // [3,101],[4,102],[5,103] with current ID 102. The first tier adds 1, the second
                // matches, and the third gives cur=5 and mid=103, so row 2 is used.
                foreach (List<int> levels in hero.Tab.ExclusiveEquipment.Values)
                {
                    if (levels.Count > 1 && levels[1] == hero.ExclusiveEquipID)
                    {
                        // The matching tier sets the flag without counting, so the next entry with
                        // at least two elements is read as the promotion target.
                        isFirst = true;
                        continue;
                    }

                    if (isFirst == true && levels.Count > 1)
                    {
                        curQualityLevelKey = levels[0];
                        mid = levels[1];
                        break;                        
                    }

                    targetQualityLevelKey++;
                }
            }

            var engraveTab = _numCfg.GetTab(targetQualityLevelKey + 1) as LJDtPNumberSettingTab;

            // The quality gate applies only when the hero is below the next tier's required
            // quality. Below Quality4 reports the Quality4 error, and below Quality5 the Quality5
            // error. At Quality5 or above, the check falls through.
            if ((byte)hero.Quality < curQualityLevelKey)
            {
                if ((byte)hero.Quality < (byte) LJQualityEnum.Quality4)
                {
                    if (showError)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ERROR_EXCLUSIVEEQUIPMENT_NEED_QUALITYLEVEL4, string.Empty);
                    }
                    return false;
                }
                else if((byte)hero.Quality < (byte)LJQualityEnum.Quality5)
                {
                    if (showError)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ERROR_EXCLUSIVEEQUIPMENT_NEED_QUALITYLEVEL5, string.Empty);
                    }
                    return false;
                }
            }

			// Engraving is full when EngraveLevel equals the number of EngraveCost entries in this
			// tier's row. Promotion is refused before that.
			int i = engraveTab.EngraveCost.Count;
            bool isFull = (int)hero.EngraveLevel == i;
            if (!isFull)
            {
                if (showError)
                {
                    LJUIUtils.Instance.ShowUIErrorInfo((int)LJErrorCode.ERROR_ENGRAVELEVELNOTFULL, string.Empty);
                }
                return false;
            }

			// Checks the next tier's merge recipe against the player's stored materials. An
			// ingredient without an item table entry is ignored, and a missing recipe table leaves
			// the requirement met.
			var requireMaterial = true;
			var equipTab_t = _equipCfg.GetTab (mid) as LJDtEquipTab;
			if (equipTab_t != null) {
				foreach(var mf in equipTab_t.MergeFormula)
				{
					int ItemID = mf.Key;
					var ItemTab_material = _itemCfg.GetTab (ItemID) as LJDtPItemTab;
					if (ItemTab_material == null)
						continue;
					
					int ItemNeedCount = mf.Value;
					int currCount = GetItemCount (_playerMe.MaterialDetails, ItemID);
					// The first ingredient with too few owned units fails the whole check.
					// Example: needs 10, owns 7.
					if (ItemNeedCount > currCount) {
						requireMaterial = false;
						break;
					}
				}
			}

			if(!requireMaterial)
			{
				if (showError) {
					LJUIUtils.Instance.ShowUIErrorInfo ((int)LJErrorCode.ERROR_MATERIAL_NOT_ENOUGH, string.Empty);
				}
				return false;
			}

		    return true;
        } 

        //升星
        private void OnExclusiveImprove(object obj)
        {
            // Shows the blocking reason to the player and sends nothing if a condition fails.
            if (CheckImprove(true) == false)
            {
                return;
            }

            // Only the hero ID goes to the data layer. The target equipment and materials are not
            // part of the request.
            var param = new LJDtPlayerMe.OPExclusiveImprove();
            param.HeroID = hero.Id;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, param));
        }

        //打开升级界面
        private void OpenHeroUpgradeEquip()
        {
            // Binds the widgets on the first call and then rebuilds every value from the current
            // hero state. That makes it safe to call again after a promotion or an effect.
            IntialUpgradeValues();

            if (hero != null)
            {
                var equipTab = _equipCfg.GetTab(hero.ExclusiveEquipID) as LJDtEquipTab;
                if (equipTab != null)
                {
                    promotionPanel.Visible = true;
                    exclusivePanel.Visible = false;
                    gravePanel.Visible = false;

                    UpgradeEquipInfo.exclusiveEquipNow.imgExclusiveIcon.SetIcon(equipTab.IconResId);
                    UpgradeEquipInfo.exclusiveEquipNow.imgExclusiveIcon.MakePixelPerfect();
                    string quality = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, equipTab.Quality);
                    UpgradeEquipInfo.exclusiveEquipNow.imgExclusiveQuality.SetSpriteByName(quality);

                    // Counts the tiers before the hero's current equipment, as CheckImprove does,
                    // to pick the same number-setting row.
                    int qualityLevelKey = 0;    // 下一阶属性
                    bool first = false;
                    if (hero.Tab.ExclusiveEquipment != null)
                    {
                        foreach (List<int> levels in hero.Tab.ExclusiveEquipment.Values)
                        {
                            if (levels.Count > 1 && levels[1] == hero.ExclusiveEquipID)
                            {
                                first = true;
                                continue;
                            }

                            if (first == true)
                            {
                                break;
                            }

                            qualityLevelKey++;
                        }
                    }

                    var engraveTab = _numCfg.GetTab(qualityLevelKey + 1) as LJDtPNumberSettingTab;

                    float curFactor = 0;
                    // i is the total number of engrave levels in this row. It sizes the gray star
                    // slots and decides the full state.
                    int i = engraveTab.EngraveCost.Count;
                    // curFactor sums the second value of each EngraveCost entry for levels 1 to
                    // EngraveLevel. Example: entries 1:[_,10], 2:[_,15] at level 2 give 25.
                    for (int j = 0; j < hero.EngraveLevel; j++)        
                    {
                        List<float> params1 = engraveTab.EngraveCost[(byte) (j + 1)];
                        if (params1.Count > 1)
                        {
                            curFactor += params1[1];
                        }
                    }                    
                    float nextFactor = 0;
                    // The cumulative factor for one level higher is only summed when that level
                    // exists in the row.
                    if (engraveTab.EngraveCost.Count >= hero.EngraveLevel + 1)
                    {
                        for (int j = 0; j < hero.EngraveLevel + 1; j++)
                        {
                            List<float> params1 = engraveTab.EngraveCost[(byte) (j + 1)];
                            if (params1.Count > 1)
                            {
                                nextFactor += params1[1];
                            }
                        }
                    }

                    // Hides all five stars first, so a lower level shown after a higher one leaves
                    // no stale lit stars.
                    for (int j = 0; j < 5; j++)
                    {
                        UpgradeEquipInfo.exclusiveEquipNow.stars[j].Visible = false;
                        UpgradeEquipInfo.exclusiveEquipNow.starGray[j].Visible = false;
                    }
                    // Lights the first EngraveLevel stars and shows gray slots for every level the
                    // row defines, so lit stars cover their gray slots.
                    for (int j = 0; j < hero.EngraveLevel; j++)
                    {
                        UpgradeEquipInfo.exclusiveEquipNow.stars[j].Visible = true;
                    }
                    for (int j = 0; j < i; j++)
                    {
                        UpgradeEquipInfo.exclusiveEquipNow.starGray[j].Visible = true;
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        UpgradeEquipInfo.exclusiveEquipNow.propertyNames[j].Visible = false;
                        UpgradeEquipInfo.exclusiveEquipNew.propertyValues[j].Visible = false;
                        UpgradeEquipInfo.exclusiveMaterial[j].btnExclusiveMaterial.Visible = false;
                    }

                    // index carries on past the current attributes, so the locked previews below
                    // are placed in the next free property slots.
                    int index = 0;
					float ca = 0f;
					foreach (KeyValuePair<byte, float> attr in equipTab.AttrTypes)
					{
						ca = 0f;
						if (equipTab.EnhanceAttr.ContainsKey(attr.Key)) {
							// The displayed value is the base plus the enhancement share scaled by
							// curFactor percent. Example: base 100, enhance 40, factor 25 gives
							// 100 + 40 * 25 / 100 = 110.
							ca = equipTab.EnhanceAttr [attr.Key] * curFactor / 100.0f; 
						}
                        ca += attr.Value;
                        UpgradeEquipInfo.exclusiveEquipNow.propertyNames[index].SetText(string.Format("{0}: {1}", LJUIUtils.Instance.GetString(((LJAttrTypeEnum)attr.Key).ToString()), ca.ToString()), 0);
                        UpgradeEquipInfo.exclusiveEquipNow.propertyNames[index].Visible = true;
                        index++;
                    }
					#region 升阶功能的控制逻辑
					bool isFull = (int)hero.EngraveLevel == i;
                    UpgradeEquipInfo.labelPurpleOpen.Visible = false;
                    UpgradeEquipInfo.labelOrangeOpen.Visible = false;
                    // Only the first merge destination is treated as the next tier. With none, or
                    // with a missing table, the max-tier icon replaces the target portrait.
                    if (equipTab.MergeDestinations.Count > 0)
                    {
                        var targetEquipId = equipTab.MergeDestinations[0];

                        var targetEquiTab = _equipCfg.GetTab(targetEquipId) as LJDtEquipTab;
                        if (targetEquiTab != null)
                        {
                            TargetHeadPortraitPromotion.SetActive(true);
                            UpgradeMax.SetActive(false);

                            UpgradeEquipInfo.exclusiveEquipNew.imgExclusiveIcon.SetIcon(targetEquiTab.IconResId);
                            UpgradeEquipInfo.exclusiveEquipNew.imgExclusiveIcon.MakePixelPerfect();
                            quality = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, targetEquiTab.Quality);
                            UpgradeEquipInfo.exclusiveEquipNew.imgExclusiveQuality.SetSpriteByName(quality);

                            int itemIconId = 0;
                            int quality_t = 0;
                            int itemId = 0;
                            int itemNeedCount = 0;
                            int currCount = 0;
                            bool canUpgradeQualityLevel = true;
                            // 显示所需的材料
                            int indexMaterial = 0;
                            // Fills material slots in recipe order and skips ingredients without
                            // an item table. Each slot keeps its item ID as text in userData for
                            // the click handler.
                            foreach (var mf in targetEquiTab.MergeFormula)
                            {
                                itemId = mf.Key;
                                var itemTab = _itemCfg.GetTab(itemId) as LJDtPItemTab;
                                if (itemTab == null)
                                    continue;
                                itemIconId = itemTab.IconResId;
                                quality_t = itemTab.Quality;
                                itemId = itemTab.Id;
                                itemNeedCount = mf.Value;

                                UpgradeEquipInfo.exclusiveMaterial[indexMaterial].btnExclusiveMaterial.Visible = true;
                                UpgradeEquipInfo.exclusiveMaterial[indexMaterial].btnExclusiveMaterial.userData = itemId.ToString();
                                UpgradeEquipInfo.exclusiveMaterial[indexMaterial].imgExclusiveMaterialIcon.SetIcon(itemIconId);
                                quality = LJUIUtils.Instance.GetItemBIconByQuality(LJItemTypeEnum.Equip, (byte)quality_t);
                                UpgradeEquipInfo.exclusiveMaterial[indexMaterial].imgExclusiveMaterialQuality.SetSpriteByName(quality);

                                currCount = GetItemCount(_playerMe.MaterialDetails, itemId);
                                if (currCount < itemNeedCount)
                                {
                                    canUpgradeQualityLevel = false;
                                }
                                // A shortfall is drawn in red using the bracketed hex color tag
                                // the label renders, e.g. 7/10.
                                if (currCount < itemNeedCount)
                                {
                                    UpgradeEquipInfo.exclusiveMaterial[indexMaterial].labelMaterialCount.SetText("[ff1010]" + currCount + "/" + itemNeedCount, 0);
                                }
                                else
                                {
                                    UpgradeEquipInfo.exclusiveMaterial[indexMaterial].labelMaterialCount.SetText(currCount + "/" + itemNeedCount, 0);
                                }

                                // The red point marks a material that CanPlunderMaterial reports
                                // the player can go and get.
                                UpgradeEquipInfo.exclusiveMaterial[indexMaterial].imgRedPoint.Visible = CanPlunderMaterial(itemTab);
                                indexMaterial++;
                            }

                            // Shows, grayed out, the first attribute the next tier adds that the
                            // current equipment lacks. The break limits this to one attribute per
                            // tier.
                            foreach (KeyValuePair<byte, float> attr in targetEquiTab.AttrTypes)
                            {
                                if (!equipTab.AttrTypes.ContainsKey(attr.Key))
                                {
                                    string value = LJUIUtils.Instance.GetString(((LJAttrTypeEnum)attr.Key).ToString());
                                    // Removes color tags wrapped around the localized name,
                                    // keeping the text between the first ']' and the last '['.
                                    // Example: "[ff0000]Attack[-]" becomes "Attack".
                                    if (value.IndexOf("]") != -1)
                                    {
                                        value = value.Substring(value.IndexOf("]") + 1);
                                        value = value.Substring(0, value.LastIndexOf("["));
                                    }

                                    UpgradeEquipInfo.exclusiveEquipNow.propertyNames[index].Visible = true;
                                    UpgradeEquipInfo.exclusiveEquipNow.propertyNames[index].SetText("[a0a0a0]" + string.Format("{0}: {1}", value, attr.Value.ToString()), 0);
                                    // The purple and orange unlock labels are tied to slots 2 and
                                    // 3, so which one shows depends on how many attributes came
                                    // before.
                                    if (index == 2)
                                    {
                                        UpgradeEquipInfo.labelPurpleOpen.Visible = true;
                                    }
                                    if (index == 3)
                                    {
                                        UpgradeEquipInfo.labelOrangeOpen.Visible = true;
                                    }
                                    index++;
                                    break;
                                }
                            }
                            
                            // Steps one tier further, so the next block can preview the attribute
                            // unlocked two tiers ahead by comparing it with the target tier.
                            equipTab = targetEquiTab;

                            if (equipTab.MergeDestinations.Count > 0)
                            {
                                targetEquipId = targetEquiTab.MergeDestinations[0];
                                targetEquiTab = _equipCfg.GetTab(targetEquipId) as LJDtEquipTab;
                                if (targetEquiTab != null)
                                {
                                    foreach (KeyValuePair<byte, float> attr in targetEquiTab.AttrTypes)
                                    {
                                        if (!equipTab.AttrTypes.ContainsKey(attr.Key))
                                        {
                                            string value = LJUIUtils.Instance.GetString(((LJAttrTypeEnum)attr.Key).ToString());
                                            if (value.IndexOf("]") != -1)
                                            {
                                                value = value.Substring(value.IndexOf("]") + 1);
                                                value = value.Substring(0, value.LastIndexOf("["));
                                            }

                                            UpgradeEquipInfo.exclusiveEquipNow.propertyNames[index].Visible = true;
                                            UpgradeEquipInfo.exclusiveEquipNow.propertyNames[index].SetText("[a0a0a0]" + string.Format("{0}: {1}", value, attr.Value.ToString()), 0);
                                            if (index == 2)
                                            {
                                                UpgradeEquipInfo.labelPurpleOpen.Visible = true;
                                            }
                                            if (index == 3)
                                            {
                                                UpgradeEquipInfo.labelOrangeOpen.Visible = true;
                                            }
                                            index++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The target table is missing, so the screen is shown as already at
                            // maximum.
                            TargetHeadPortraitPromotion.SetActive(false);
                            UpgradeMax.SetActive(true);
                        }
                    }
                    else
                    {
                        TargetHeadPortraitPromotion.SetActive(false);
                        UpgradeMax.SetActive(true);
                    }
					#endregion
                }
            }
        }

        /// <summary>
        /// Plays the promotion effect and blocks UI input until ShowUpgradeEffect runs from a timer
        /// with argument 2.
        /// </summary>
        private void PlayUpgradeEffect()
        {
            if (UpgradeEffect != null)
            {
                UpgradeEffect.SetActive(true);
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true));
                // The upgrade and engrave effects share timeId_EngraveEffect, so while either
                // timer is pending no second one is scheduled.
                if (timeId_EngraveEffect == -1)
                {
                    timeId_EngraveEffect = SetTimer(2, ShowUpgradeEffect, false);
                }
            }
        }

        private void ShowUpgradeEffect(object obj)
        {
            // Cancelling and resetting the id to -1 lets a later effect schedule a new timer.
            CancelTimer(timeId_EngraveEffect);
            timeId_EngraveEffect = -1;

            if (UpgradeEffect != null)
            {
                UpgradeEffect.SetActive(false);
            }
            // The promotion screen is rebuilt before input is re-enabled, so the player can't act
            // on stale values.
            OpenHeroUpgradeEquip();
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false));
        }

        
        /// <summary>
        /// Same flow as PlayUpgradeEffect for the engrave effect, ending in ShowEngraveEffect.
        /// </summary>
        private void PlayEngraveEffect()
        {
            
            if (EngraveEffect != null)
            {
                EngraveEffect.SetActive(true);
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true));
                if (timeId_EngraveEffect == -1)
                {
                    timeId_EngraveEffect = SetTimer(2, ShowEngraveEffect, false);
                }
            }
        }

        #region ShowEngraveEffectBegin

        /// <summary>
        /// Ends the engrave effect, refreshes the exclusive-equipment view through
        /// OpenHeroExclusiveEquip and then re-enables UI input.
        /// </summary>
        private void ShowEngraveEffect(object obj)
        {
            CancelTimer(timeId_EngraveEffect);
            timeId_EngraveEffect = -1;

            if (EngraveEffect != null)
            {
                EngraveEffect.SetActive(false);
            }
            
            OpenHeroExclusiveEquip();
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false));
        }

        #endregion
        #endregion

    }
}
