/*
 * Runs the hero panel's button, tab and pop-up hint behaviour. Most click handlers store the
 * chosen value in the shared LJUIDataHero singleton and then send a panel event, so other code
 * reads that singleton when it handles the event. Each tab's page is a prefab loaded on first use:
 * ShowSelectedPanel asks LoadPanel for it, OnPanelLoaded parents it and runs its InitValue method,
 * and AfterTabPanelShow then refreshes the selected page. Skill and equipment hints go into queues
 * (skillHints, equipHints) that a timer drains one entry per call, and each label is destroyed
 * once its alpha tween has finished.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Resource;
using Cymevel.Mercenary2.Resource.Internal;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public partial class LJUIPanelHero : LJUIPanel
    {

        #region 响应"LJDataQuery" 广播
        private void OnDataQuery(Mercenary2.Data.LJData data)
        {
            // Keeps only the config and player types it knows about as panel fields; any other
            // data type that arrives is ignored.
            if (data is LJDtPlayerMe) _playerMe = data as LJDtPlayerMe;
            else if (data is LJDtEquipCfg) _equipCfg = data as LJDtEquipCfg;
            else if (data is LJDtPNumberSettingCfg) _numCfg = data as LJDtPNumberSettingCfg;
            else if (data is LJDtPItemCfg) _itemCfg = data as LJDtPItemCfg;
            else if (data is LJDtFunctionOpenCfg) _funCfg = data as LJDtFunctionOpenCfg;
        }
        #endregion

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // The tab and button setup below only runs when the base class reports the panel
            // became visible.
            bool visiable = base.Show(arg);
            if (visiable)
            {
                // SelectTab does not call the tab's handler (LJUITab), so the first tab's page
                // is shown here.
                leftTab.SelectTab(0);
                OnLeftTabClick(leftTab);
                resetCameraPosition();

                // A non-null argument is read as a boxed long activity id, and the left and right
                // buttons are hidden for that entry path; a plain open keeps both buttons shown.
                if (arg.obj != null)
                {
                    FromActivityID = (long)arg.obj;
                    rightBtn.Visible = false;
                    leftBtn.Visible = false;
                }
                else
                {
                    rightBtn.Visible = true;
                    leftBtn.Visible = true;
                }
                return true;
            }
            return false;
        }

        private void OnCloseBtnClick(object obj)
        {
            // Like most handlers here, this only raises a panel event and leaves the response to
            // whoever handles it.
            SendMessage(CloseBtnClickEvent);
        }

        private void OnCantOpenExclusive(object obj)
        {
            LJUIUtils.Instance.ShowUIErrorInfo(153, string.Empty);
        }

        private void OnAddStoneBtnClick(object obj)
        {
            SendMessage(AddStoneClickEvent);
        }

        private void OnUpgradeQualityBtnClick(object obj)
        {
            SendMessage(UpgradeQualityClickEvent);
        }

        private void OnUpgradeStarBtnClick(object obj)
        {
            SendMessage(UpgradeStarClickEvent);
        }

        private void OnLeftBtnClick(object obj)
        {
            // After the event, an open grave or promotion sub-panel is swapped back to the
            // exclusive panel, so switching hero always lands on the exclusive view.
            SendMessage(LeftBtnClickEvent);
            if (gravePanel.Visible)
            {
                gravePanel.Visible = false;
                exclusivePanel.Visible = true;
            }
            if (promotionPanel.Visible)
            {
                exclusivePanel.Visible = true;
                promotionPanel.Visible = false;
            }
        }

        private void OnRightBtnClick(object obj)
        {
            // Mirrors OnLeftBtnClick: the same sub-panel reset follows the event.
            SendMessage(RightBtnClickEvent);
            if (gravePanel.Visible)
            {
                gravePanel.Visible = false;
                exclusivePanel.Visible = true;
            }
            if (promotionPanel.Visible)
            {
                exclusivePanel.Visible = true;
                promotionPanel.Visible = false;
            }
        }

        private void OnSkillAddBtnClick(object obj)
        {            
            LJUIButton btn = (LJUIButton)obj;
            // userData is set by UpdateHeroSkill: the skill type as a byte, or "-1" when team
            // level is too low, or "-2" when the skill is at max level.
            int skillType = int.Parse(btn.userData);
            if (skillType == -1)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(147, string.Empty);
                return;
            }
            else if (skillType == -2)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(148, string.Empty);
                return;
            } 
            else
            {
                // The chosen skill type is stored before the event is sent, so handlers of
                // SkillLevelUpEvent and the later ShowSkillHint read the same slot.
                LJUIDataHero.Instance.LevelUpSkillType = (SkillTypeEnum)(byte)skillType;

                SendMessage(SkillLevelUpEvent);
            }            
        }

        public void ShowSkillHint()
        {           
            // Reads the hint text of the skill stored by OnSkillAddBtnClick, so this must run
            // after that click has set LevelUpSkillType.
            Dictionary<SkillTypeEnum, LJDtSkill> dic = LJUIDataHero.Instance.heroInfo.Skills;
            LJDtSkill skillInfo = null;
            dic.TryGetValue(LJUIDataHero.Instance.LevelUpSkillType, out skillInfo);            
            string richInfo = LJUIUtils.Instance.GetString(skillInfo.Tab.LevelUpHint);

            List<string> hints = new List<string>();
            if (!string.IsNullOrEmpty(richInfo))
            {
                // The hint text is '|'-separated and empty parts are dropped; for example "A||B"
                // adds two hints, "A" and "B".
                string[] stone_attrs = richInfo.Split('|');
                for (int i = 0; i < stone_attrs.Length; i++)
                {
                    if (!string.IsNullOrEmpty(stone_attrs[i]))
                        hints.Add(stone_attrs[i]);
                }
            }

            for (int i = 0; i < hints.Count; i++)
            {
                // Appends to the shared queue rather than replacing it, so hints from repeated
                // level-ups wait behind earlier ones.
                skillHints.Add(hints[i]);
            }

            // Only one drain cycle runs at a time: the first hint is shown at once, and the timer
            // keeps calling ShowOneSkillHint until the queue is empty, where that call cancels the
            // timer and clears the flag so the next call restarts the cycle.
            if (skillTimerStart == false)
            {
                skillTimerStart = true;
                skillTimer = -1;
                ShowOneSkillHint(null);
                skillTimer = SetTimer(0f, ShowOneSkillHint, false);
            }
        }

        private void ShowOneSkillHint(object obj)
        {   
            if (skillHints.Count > 0)
            {
                SkillHintBox shItem = new SkillHintBox();

                // Displayed skill types start at 2, so subtracting 2 gives the slot index 0 to 3;
                // type 3, for example, uses the label template of slot 1.
                int iIndex = (byte)LJUIDataHero.Instance.LevelUpSkillType - 2;

                shItem.SkillHint = UIUtils.CopyObject(skills[iIndex].goSkillHint);
                        
                SkillHintlist.Add(shItem);

                // Walks every older hint but not the new last one. While more than 6 hints exist,
                // the oldest is destroyed and the index is not advanced; otherwise each older hint
                // moves up by its UPvalue, and its tween's from and to move with it so a running
                // tween continues from the shifted place.
                for (int i = 0; i < SkillHintlist.Count - 1; )
                {
                    if (SkillHintlist.Count > 6)
                    {
                        UnityEngine.Object.Destroy(SkillHintlist[0].SkillHint);
                        SkillHintlist[0].SkillHint = null;
                        SkillHintlist.Remove(SkillHintlist[0]);
                    }
                    else
                    {
                        SkillHintlist[i].SkillHint.transform.localPosition += SkillHintlist[i].UPvalue;
                        SkillHintlist[i].FromPosition += SkillHintlist[i].UPvalue;
                        SkillHintlist[i].ToPosition += SkillHintlist[i].UPvalue;

                        SkillHintlist[i].SkillHint.GetComponent<TweenPosition>().from = SkillHintlist[i].FromPosition;
                        SkillHintlist[i].SkillHint.GetComponent<TweenPosition>().to = SkillHintlist[i].ToPosition;
                        i++;
                    }
                }                
                                
                shItem.SkillHint.GetComponent<TweenAlpha>().SetOnFinished(OnSkillTweenFinish);
                // The new label takes the front of the queue, so hints appear in the order
                // ShowSkillHint queued them.
                shItem.SkillHint.GetComponent<UILabel>().text = skillHints[0];
                skillHints.RemoveAt(0);
                shItem.SkillHint.SetActive(true);
            }
            else
            {
                skillTimerStart = false;
                CancelTimer(skillTimer);
                skillTimer = -1;
            }
        }

        
        void OnSkillTweenFinish()
        {
            // A TweenAlpha that is no longer enabled is treated as finished, and finished hints
            // are removed from SkillHintlist along with their objects.
            for (int i = 0; i < SkillHintlist.Count; i++)
            {
                TweenAlpha tweenAlpha = SkillHintlist[i].SkillHint.GetComponent<TweenAlpha>();

                if ((tweenAlpha != null) && (tweenAlpha.enabled == false))
                {
                    UnityEngine.Object.Destroy(SkillHintlist[0].SkillHint);
                    SkillHintlist[0].SkillHint = null;
                    SkillHintlist.Remove(SkillHintlist[0]);
                }
            }
        }

        private void OnSkillIconBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            if (btn.userData.Split('|').Length < 3)
            {
                return;
            }

            // userData is "slot|skillType|level", built by UpdateHeroSkill on top of the slot
            // index set in InitValueSkillPanel. Before the first update, and in a slot no skill has
            // filled, it holds only the slot, and the tap is ignored above.
            LJUIDataHero.Instance.skillTipType = (SkillTypeEnum)(byte)int.Parse(btn.userData.Split('|')[1]);

            // The slot index comes from the first field, which InitValueSkillPanel set, and picks
            // the anchor and icon used to place the tip.
            int iIndex = int.Parse(btn.userData.Split('|')[0]);

            LJUIDataHero.Instance.isBuffTips = false;
            LJUIDataHero.Instance.nowSkillLevel = int.Parse(btn.userData.Split('|')[2]);
            // The tip is placed from the slot's anchor transform, and the icon's widget bounds
            // give the offset size.
            LJUIDataHero.Instance.skillTipsLocation = skills[iIndex].tipsLocationTrs.position;
            LJUIDataHero.Instance.skillTipsOffset = NGUIMath.CalculateRelativeWidgetBounds(skills[iIndex].iconBtn.cachedTransform).size;
            LJUIDataHero.Instance.TipsOnRight = true;

            SendMessage(SkillIconBtnClickEvent);
        }

        private void HeroCommentEvent(object obj)
        {
            // The hero id is stored in the shared data and sent in the query, so the comment view
            // and the data request refer to the same hero.
            LJUIDataHero.Instance.HeroId = LJUIDataHero.Instance.heroInfo.Id;

            LJDtHeroComment.QPHeroComment item = new LJDtHeroComment.QPHeroComment();
            item.HeroId = LJUIDataHero.Instance.heroInfo.Id;
            item.Refresh = true;

            // Results of this query come back through OnDataQuery; Refresh is set to true on the
            // query item.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(208, OnDataQuery, new LJDtQueryParam[] { item }));

            SendMessage(OnClickbtnHeroComment);
        }

        private void OnCloseUpgradeStarBtnClick(object obj)
        {
            panelUpgradeStar.Visible = false;
        }

        public override void SwitchBack()
        {
            base.SwitchBack();
            // Assumes starDots holds at least 10 entries; empty ones are skipped. All star effects
            // are switched off while the panel is not on top.
            for (int i = 0; i < 10; i++)
            {
                if (starDots[i] != null)
                {
                    starDots[i].effect.SetActive(false);
                }
            }
            // Button effects are hidden here and shown again in SwitchTop only if the same state
            // flags still hold.
            if (TxShowing == true && StarBtnTx != null)
            {
                StarBtnTx.gameObject.SetActive(false);
            }

            if (canUpgradeStarBtn.Visible == true && ButtonEvolveOpenEffect != null)
            {
                ButtonEvolveOpenEffect.gameObject.SetActive(false);
            }
            isTop = false;
        }

        public override void SwitchTop()
        {
            base.SwitchTop();
            if (hero != null)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (starDots[i] != null)
                    {
                        // Only the dot whose index equals the hero's current StarPiece shows its
                        // effect, and none does at five stars; for StarPiece 3 at two stars only
                        // dot 3 glows.
                        if (hero.StarPiece == i && hero.Star != StarEnum.Five)
                        {
                            starDots[i].effect.SetActive(true);
                        }
                        else
                        {
                            starDots[i].effect.SetActive(false);
                        }
                    }
                }
            }
            if (TxShowing == true && StarBtnTx != null)
            {
                StarBtnTx.gameObject.SetActive(true);
            }

            if (canUpgradeStarBtn.Visible == true && ButtonEvolveOpenEffect != null)
            {
                ButtonEvolveOpenEffect.gameObject.SetActive(true);
            }
            isTop = true;
        }

        private void OnStarDotBtnClick(object obj)
        {
            LJUIButton starDotBtn = (LJUIButton)obj;
            // userData holds the dot's piece index, used as the byte key into starValue.
            int starPiece = int.Parse(starDotBtn.userData);
            List<float> listValue = null;
            if (starValue != null)
            {
                if (starValue.TryGetValue((byte)starPiece, out listValue))
                {
                    // Each list is read as pairs of attribute type and value: 2 entries give one
                    // line, 4 entries also fill the second label; for [type, 50] the first line
                    // reads that type's localized name followed by "+50".
                    if (listValue.Count >= 2)
                    {
                        panelUpgradeStar.Visible = true;
                        labelLevelStar.SetText(starPiece.ToString(), 0);
                        labelPromote1.SetText(LJUIUtils.Instance.GetString(((LJAttrTypeEnum)(int)(listValue[0])).ToString()) + "+" + listValue[1], 0);
                        if (listValue.Count >= 4)
                        {
                            labelPromote2.Visible = true;
                            labelPromote2.SetText(LJUIUtils.Instance.GetString(((LJAttrTypeEnum)(int)(listValue[2])).ToString()) + "+" + listValue[3], 0);
                        }
                        else
                        {
                            labelPromote2.Visible = false;
                        }
                    }
                }
            }
        }

        private void OnEquipBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            // The equipment slot index is parsed from userData and stored in the shared data
            // before the event is sent.
            LJUIDataHero.Instance.ClickEquipPos = int.Parse(btn.userData);

            SendMessage(EquipBtnClickEvent);
        }

        public void ShowEquipHint() 
        {
            // Nothing is queued when no equipment is selected, and the timer is not started
            // either.
            if (LJUIDataEquip.Instance.equip == null)
            {
                return;
            }
            else
            {
                // Each attribute of the selected equipment becomes one queued hint of key and
                // value, to be shown one by one by ShowOneEquipHint.
                foreach(byte skey in LJUIDataEquip.Instance.equip.Tab.AttrTypes.Keys)
                {
                    float value = 0;
                    if (LJUIDataEquip.Instance.equip.Tab.AttrTypes.TryGetValue(skey, out value))
                    {
                        EquipHintsInfo ehItem = new EquipHintsInfo();
                        ehItem.key = skey; 
                        ehItem.value = value;
                        equipHints.Add(ehItem);
                    }
                }
            }

            // Same drain scheme as ShowSkillHint, but the timer is created with hintShowTime
            // instead of 0.
            if (equipTimerStart == false)
            {
                equipTimerStart = true;
                equipTimer = -1;
                ShowOneEquipHint(null);
                equipTimer = SetTimer(hintShowTime, ShowOneEquipHint, false);
            }
        }

        public void ShowStarPiece(StarEnum star, int starPiece)
        {
            List<float> listValue = null;
            Dictionary<byte, List<float>> starValue = null;

            // Each star level reads the table of the next star, so One uses StarValue2 and Four
            // uses StarValue5; Five or any other value leaves starValue null and shows nothing.
            if (star == StarEnum.One)
            {
                starValue = hero.Tab.StarValue2;
            }
            else if (star == StarEnum.Two)
            {
                starValue = hero.Tab.StarValue3;
            }
            else if (star == StarEnum.Three)
            {
                starValue = hero.Tab.StarValue4;
            }
            else if (star == StarEnum.Four)
            {
                starValue = hero.Tab.StarValue5;
            }
            if (starValue != null)
            {
                // For example, star Two with piece 3 looks up key 3 in StarValue3; a missing key
                // or a list shorter than 2 shows no hint.
                if (starValue.TryGetValue((byte)(starPiece), out listValue))
                {
                    if (listValue.Count >= 2)
                    {
                        GameObject starPieceItem = UIUtils.CopyObject(goStarPieceHint);

                        // The copy is tracked so OnStarPieceTweenFinish can destroy it when its
                        // fade ends.
                        goStarPieceHints.Add(starPieceItem);

                        starPieceItem.GetComponent<TweenAlpha>().SetOnFinished(OnStarPieceTweenFinish);

                        string str = LJUIUtils.Instance.GetString(((LJAttrTypeEnum)(int)(listValue[0])).ToString());

                        str = String.Format("{0}+{1}", str, listValue[1]);

                        // A list of at least 4 values adds a second attribute on a new line of the
                        // same label.
                        if (listValue.Count >= 4)
                        {
                            string sstr = LJUIUtils.Instance.GetString(((LJAttrTypeEnum)(int)(listValue[2])).ToString());

                            sstr = String.Format("{0}+{1}", sstr, listValue[3]);

                            str += "\n" + sstr;
                        }

                        starPieceItem.GetComponent<UILabel>().text = str;

                        starPieceItem.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 英雄装备属性提示
        /// </summary>
        void ShowOneEquipHint(object obj)
        {
            if (equipHints.Count > 0)
            {
                // Takes the front of the queue, so hints show in the order ShowEquipHint added
                // them.
                byte key = equipHints[0].key;
                float value = equipHints[0].value;

                equipHints.RemoveAt(0);

                GameObject equipItem = UIUtils.CopyObject(goEquipHint);

                goEquipHints.Add(equipItem);

                equipItem.GetComponent<TweenAlpha>().SetOnFinished(OnEquipTweenFinish);

                // The key is shifted into AttrEnum's range: key + 2001 - 1 equals key + 2000, so
                // key 5 maps to AttrEnum value 2005, whose name is the localization key.
                AttrEnum attrT = (AttrEnum)((ushort)((ushort)(key + 2001) - 1));
                string str = LJUIUtils.Instance.GetString(attrT.ToString());

                str = String.Format("{0}+{1}", str, value);
                equipItem.GetComponent<UILabel>().text = str;
                equipItem.SetActive(true);
            }
            else
            {
                // With the queue empty, the drain cycle ends and the flag clears so the next
                // ShowEquipHint starts a new timer.
                equipTimerStart = false;
                CancelTimer(equipTimer);
                equipTimer = -1;
            }
        }

        void OnEquipTweenFinish()
        {
            for (int i = 0; i < goEquipHints.Count; i++)
            {
                // A TweenAlpha that is no longer enabled is treated as finished, and its hint
                // object is destroyed.
                TweenAlpha tweenAlpha = goEquipHints[i].GetComponent<TweenAlpha>();

                if ((tweenAlpha != null) && (tweenAlpha.enabled == false))
                {
                    UnityEngine.Object.Destroy(goEquipHints[i]);
                    goEquipHints.RemoveAt(i);
                }
            }
        }

        void OnStarPieceTweenFinish()
        {
            for (int i = 0; i < goStarPieceHints.Count; i++)
            {
                TweenAlpha tweenAlpha = goStarPieceHints[i].GetComponent<TweenAlpha>();

                if ((tweenAlpha != null) && (tweenAlpha.enabled == false))
                {
                    UnityEngine.Object.Destroy(goStarPieceHints[i]);
                    goStarPieceHints.RemoveAt(i);
                }
            }
        }

        private void OnLeftTabClick(object obj)
        {
            LJUITab tab = (LJUITab)obj;
            // Also called directly from Show, with the tab passed as obj, after SelectTab(0).
            ShowSelectedPanel(tab.GetSelectedIndex());
        }

        /// <summary>
        /// 切换后执行
        /// </summary>
        private void AfterTabPanelShow()
        {
            // The skill tab refreshes skills; every other tab index refreshes the property data.
            if (leftTab.GetSelectedIndex() == 0)
                UpdateHeroSkill(LJUIDataHero.Instance);
            else
                UpdateHeroProperty(LJUIDataHero.Instance);

            // Sub-panels opened from the exclusive page are closed on every tab switch.
            if (gravePanel.Visible)
            {
                gravePanel.Visible = false;
            }
            if (promotionPanel.Visible)
            {
                promotionPanel.Visible = false;
            }
            UpdateHeroConstellation();
        }
        /// <summary>
        /// 显示或隐藏所有的Tab切换界面
        /// </summary>
        private void ShowAllTabPanel(bool show)
        {
            // Each page object is null until its prefab has been loaded, hence the checks.
            if (skill_obj != null) skill_obj.SetActive(show);
            if (attr_obj != null) attr_obj.SetActive(show);
            if (constel_obj != null) constel_obj.SetActive(show);
            if (exclusive_obj != null) exclusive_obj.SetActive(show);
        }

        /// <summary>
        /// 按下Tab按钮后切换到相应界面
        /// </summary>
        private void ShowSelectedPanel(int id)
        {
            // All pages are hidden first, so at most the selected page is active after the switch.
            ShowAllTabPanel(false);
            switch (id)
            {
                case 0:
                    // A page not loaded yet is requested instead; OnPanelLoaded shows it and calls
                    // AfterTabPanelShow when the load finishes.
                    if (skillPanel == null)
                    {
                        LoadPanel(180195);
                    }
                    else
                    {
                        skill_obj.SetActive(true);
                        AfterTabPanelShow();
                    }
                    break;
                case 1:
                    if (attPanel == null)
                    {
                        LoadPanel(180192);
                    }
                    else
                    {
                        attr_obj.SetActive(true);
                        AfterTabPanelShow();
                    }
                    break;
                case 2:
                    if (constellationPanel == null)
                    {
                        LoadPanel(180193);
                    }
                    else
                    {
                        constel_obj.SetActive(true);
                        AfterTabPanelShow();
                    }
                    break;
                case 3:
                    if (exclusivePanel == null)
                    {
                        LoadPanel(180194);
                    }
                    else
                    {
                        exclusive_obj.SetActive(true);
                        AfterTabPanelShow();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 异步加载界面
        /// </summary>
        private void LoadPanel(int res_id)
        {
            LJMsgResLoad req_msg = new LJMsgResLoad();
            req_msg.Id = res_id;
            // The prefab is requested without caching, and the result arrives through Handler.
            req_msg.bNeedCache = false;
            // The requested id is recorded just before OnPanelLoaded runs, which is how that
            // method learns which tab the prefab belongs to.
            req_msg.Handler = (o, n) => { loadedResId = res_id; OnPanelLoaded(o, n); };
            LJGame.Instance.SendMessage(this, MsgTarget.Resource, req_msg);
        }

        // Resource id of the prefab whose load has just finished.
        private int loadedResId;

        private GameObject GetTabObj(int index)
        {
            // Maps a tab index to its loaded page object; an unloaded page or an unknown index
            // gives null.
            switch (index)
            {
                case 0: return skill_obj;
                case 1: return attr_obj;
                case 2: return constel_obj;
                case 3: return exclusive_obj;
                default: return null;
            }
        }
        /// <summary>
        /// 设置panel层次之前调用
        /// </summary>
        protected override void PreSetPanelDepth()
        {
            // cur_show_obj is only set between a prefab load and the next depth pass; while it is
            // set, every loaded page is activated before depths are set.
            if (cur_show_obj != null)
            {
                ShowAllTabPanel(true);
            }
        }
        /// <summary>
        /// 设置panel层次之后调用
        /// </summary>
        protected override void PostSetPanelDepth()
        {
            if (cur_show_obj != null)
            {
                // After the depth pass, every page is hidden again and only the newly loaded one
                // is re-shown; clearing cur_show_obj makes later passes leave the pages alone.
                ShowAllTabPanel(false);

                cur_show_obj.SetActive(true);
                cur_show_obj = null;
            }
        }
        /// <summary>
        /// 界面加载完成时调用
        /// </summary>
        private void OnPanelLoaded(object resObj, string strName)
        {
            GameObject res = resObj as GameObject;
            // A failed or non-GameObject load is dropped without changing the tab state.
            if (res == null)
            {
                return;
            }

            GameObject obj = GameObject.Instantiate(res) as GameObject;
            obj.SetActive(true);
            obj.name = res.name;

            Transform parent = null;
            // The parent and the panel fields depend on the tab whose prefab was requested, not
            // on the tab selected when the load finishes.
            int tabIndex = loadedResId == 180195 ? 0 : loadedResId == 180192 ? 1 :
                    loadedResId == 180193 ? 2 : loadedResId == 180194 ? 3 : -1;
            switch (tabIndex)
            {
                case 0:
                    parent = FindChild_Quick("skill_parent", cachedTransform, false);
                    break;
                case 1:
                    parent = FindChild_Quick("attr_parent", cachedTransform, false);
                    break;
                case 2:
                    parent = FindChild_Quick("constel_parent", cachedTransform, false);
                    break;
                case 3:
                    parent = FindChild_Quick("exclusive_parent", cachedTransform, false);
                    break;
                default:
                    break;
            }
            // The prefab's own local position is kept across reparenting, and scale is reset to 1.
            Vector3 cache = obj.transform.localPosition;

            obj.transform.parent = parent;
            obj.transform.localPosition = cache;
            obj.transform.localScale = new Vector3(1, 1, 1);
            // Runs before the InitValue methods below, which look up the new prefab's widgets by
            // name.
            ReCachechildTrans(cachedTransform);
            cur_show_obj = obj;

            string res_name = string.Empty;
            switch (tabIndex)
            {
                case 0:
                    // In the editor the resource name is looked up from its id; otherwise the id
                    // string itself is the name used to find the page's LJUIPanel.
                    res_name = LJResGlobalInternal.IsEditor ?
                            LJGame.Instance.ResMgr().GetResNameById(180195) : "180195";
                    skillPanel = this.FindWidget<LJUIPanel>(res_name, obj.transform, true);
                    skill_obj = obj;
                    // 初始化数据
                    InitValueSkillPanel();
                    break;
                case 1:
                    res_name = LJResGlobalInternal.IsEditor ?
                            LJGame.Instance.ResMgr().GetResNameById(180192) : "180192";
                    attPanel = this.FindWidget<LJUIPanel>(res_name, obj.transform, true);
                    attr_obj = obj;
                    // 初始化数据
                    InitValueAttrPanel();
                    break;
                case 2:
                    res_name = LJResGlobalInternal.IsEditor ?
                            LJGame.Instance.ResMgr().GetResNameById(180193) : "180193";
                    constellationPanel = this.FindWidget<LJUIPanel>(res_name, obj.transform, true);
                    constel_obj = obj;
                    // 初始化数据
                    InitValueConsPanel();
                    break;
                case 3:
                    res_name = LJResGlobalInternal.IsEditor ?
                            LJGame.Instance.ResMgr().GetResNameById(180194) : "180194";
                    exclusivePanel = this.FindWidget<LJUIPanel>(res_name, obj.transform, true);
                    exclusive_obj = obj;
                    // 初始化数据
                    InitValueExclusivePanel();
                    break;
                default:
                    break;
            }
            // ReDepth is called after the page fields are set and before the visibility check
            // below.
            LJGame.Instance.ReDepth();
            // The user may have switched tab while the prefab was loading; in that case the loaded
            // page is hidden and the currently selected page, if loaded, is shown instead.
            if (tabIndex != leftTab.GetSelectedIndex())
            {
                // Another tab is selected, so this panel stays hidden and the selected one is shown.
                obj.SetActive(false);
                GameObject selected = GetTabObj(leftTab.GetSelectedIndex());
                if (selected != null) selected.SetActive(true);
                return;
            }
            AfterTabPanelShow();
        }
        /// <summary>
        /// 初始化英雄技能界面数据
        /// </summary>
        private void InitValueSkillPanel()
        {
            skillBuyBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonBuySkill", null);
            skillBuyBtn.AddMsgHandler(OnSkillBuyBtnClick);

            labelSkillPointInfo = this.FindWidget_Quick<LJUILabel>("LJUILabelSkillPointInfo", null); // 剩余技能点获取提示
            labelSkillPointInfo2 = this.FindWidget_Quick<LJUILabel>("LJUILabelSkillPointInfo2", null); // 购买技能点剩余提示

            int k = 0;
            // Four skill slots are built, and their widgets are found by name with suffixes 1 to
            // 4.
            for (int i = 0; i < 4; i++)
            {
                k = i + 1;
                skills[i] = new UISkillItem();
                skills[i].addBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonAdd" + k, null);
                skills[i].costLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelExpend" + k, null);
                skills[i].iconImage = this.FindWidget_Quick<LJUIImage>("LJUIImageSkillIcon" + k, null);
                skills[i].skillLevelLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelLevel" + k, null);
                skills[i].skillNameLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelSkillName" + k, null);
                skills[i].itemTrs = FindChild_Quick("LJUISkill" + k, cachedTransform, false);
                skills[i].tipsLocationTrs = FindChild_Quick("LJUIImageAnchor" + k, cachedTransform, false);
                skills[i].iconBtn = this.FindWidget_Quick<LJUIButton>("LJUIButtonTouch" + k, null);
                skills[i].addBtn.AddMsgHandler(OnSkillAddBtnClick);                
                skills[i].iconBtn.AddMsgHandler(OnSkillIconBtnClick);
                // The slot index seeds the icon's userData, which UpdateHeroSkill later extends to
                // "slot|type|level".
                skills[i].iconBtn.userData = i.ToString();
                skills[i].imgCoin = this.FindWidget_Quick<LJUIImage>("LJUIImageCoin" + k, null);
                skills[i].goSkillHint = FindChild_Quick("LJUILabelLevelUpHint" + k, skills[i].itemTrs, false).gameObject;
                skills[i].untieLockLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelUntieLock" + k, null);
            }
            skillPointLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelSkillPoint", null);
            // Fills the slots right away from hero_skills, now that skillPanel exists.
            UpdateHeroSkill(hero_skills);
        }
        /// <summary>
        /// 刷新英雄技能界面数据
        /// </summary>
        private void UpdateHeroSkill(Dictionary<SkillTypeEnum, HeroSkill> skills_data)
        {
            // Does nothing until skill data, the loaded skill page and hero data all exist.
            if (skills_data != null && skillPanel != null && heroData != null)
            {
                int index = 0;
                foreach (KeyValuePair<SkillTypeEnum, HeroSkill> kvp in skills_data)
                {
                    // Type 0 and the normal attack have no slot; every other type is placed in
                    // slot type - 2.
                    if (kvp.Key == 0 || kvp.Key == SkillTypeEnum.Normal)
                        continue;  // 普通攻击不显示，显示的技能key从2开始

                    index = (byte)kvp.Key - 2;
                    UISkillItem item = skills[index++];

                    item.skillNameLabel.SetTextByKeyWord(kvp.Value.Name, string.Empty, string.Empty);
                    item.skillLevelLabel.SetTextByKeyWord("HeroLevel", " " + kvp.Value.Level.ToString(), string.Empty);
                    item.iconImage.SetIcon(kvp.Value.SkillIconId);
                    // The add button's userData is set in order of precedence: the skill type
                    // first, then "-1" if team level is short, then "-2" if the skill is maxed, so
                    // a maxed skill with low team level ends up as "-2".
                    item.addBtn.userData = ((byte)kvp.Key).ToString();
                    if (!kvp.Value.TeamLevelEnough)
                        item.addBtn.userData = "-1";
                    
                    item.addBtn.SetEnable(kvp.Value.QualityEnough);
                    if (item.untieLockLabel != null)
                        item.untieLockLabel.Visible = !kvp.Value.QualityEnough;
                    item.skillLevelLabel.Visible = kvp.Value.QualityEnough;
                    if (kvp.Value.SkillIsMax)
                    {
                        item.addBtn.userData = "-2";
                        item.addBtn.SetEnable(false);
                    }

                    // The cost is hidden when the next level is free or the skill is still locked
                    // by quality.
                    if (kvp.Value.NextLevelCost == 0 || !kvp.Value.QualityEnough)
                    {
                        item.imgCoin.SetVisible(false);
                        item.costLabel.SetVisible(false);
                    }
                    else
                    {
                        item.imgCoin.SetVisible(true);
                        item.costLabel.SetVisible(true);
                        item.costLabel.SetText(kvp.Value.NextLevelCost.ToString(), 0);                        
                    }

                    // 未解锁
                    item.iconImage.SetGrey(!kvp.Value.QualityEnough);
                    // 技能图标tips
                    item.iconBtn.userData = string.Format("{0}|{1}|{2}", item.iconBtn.userData.Split('|')[0],
                        ((byte)kvp.Key).ToString(), kvp.Value.Level);
                }
                // 剩余技能点
                if (heroData.PlayerSP.RecoveryTime == null)
                {
                    skillPointLabel.SetTextByKeyWord("SurplusSkillPoint", heroData.PlayerSP.LeftPoint.ToString(), string.Empty);
                }
                else
                {
                    if (timerId == -1)
                        timerId = SetTimer(0.5f, UpdateTimer, false);
                }
            }
        }
        /// <summary>
        /// 初始化英雄属性界面数据
        /// </summary>
        private void InitValueAttrPanel()
        {
            attScrollList = this.FindWidget<LJUIScrollist>("LJUIScrollPanelAttribute", null, true);
            // The "6Item" line and its parent are cached from the loaded property page, before
            // UpdateAttrPanel fills the page from heroData.
            trsLine = FindChild("6Item", cachedTransform, false);
            propertyLineParent = trsLine.parent;
            descLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelHeroInfo2", null);
            heroLocationLabel = this.FindWidget_Quick<LJUILabel>("LJUILabelHeroInfo1", null);
            UpdateAttrPanel(heroData);
        }
    }
}
