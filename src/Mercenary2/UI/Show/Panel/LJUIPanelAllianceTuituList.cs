/*
 * Lists every alliance chapter in a scroll list and routes clicks to the detail or drop views.
 * SetData passes the shared LJUIDataAllianceTuituData to FillUIData, which rebuilds one item per
 * dictionary entry. Each item stores its chapter key in its buttons' userData and sets progress,
 * cost, buttons and time text by whether the chapter is open and whether the viewer is chairman. A
 * click parses the key back, stores it in SelChapterId and then sends a message, so listeners read
 * the selection from the shared data.
 */
using System;
using System.Text;

using UnityEngine;

using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceTuituList : LJUIPanel
    {
        public const string RuleBtnClickEvent = "RuleBtnClickEvent";
        public const string CheckAssignBtnClickEvent = "CheckAssignBtnClickEvent";
        public const string AllianceTuituClickEvent = "AllianceTuituClickEvent";
        public const string AllianceDropClickEvent = "AllianceDropClickEvent";
        private LJUIButton ruleBtn;
        private LJUIButton checkAssigneBtn;
        private LJUIButton closeBtn;
        /// <summary>
        /// Scroll list whose items are named Item1 followed by a zero-based index.
        /// </summary>
        private LJUIScrollist tuituList;

        public LJUIPanelAllianceTuituList(int id) : base(id) { } 

        public override void IntialValues() 
        {
            this.ruleBtn = this.FindWidget<LJUIButton>("LJUIButtonControl3");
            this.checkAssigneBtn = this.FindWidget<LJUIButton>("LJUIButtonControl2");
            this.closeBtn = this.FindWidget<LJUIButton>("LJUIButtonClose");
            this.tuituList = this.FindWidget<LJUIScrollist>("LJUIScrollPanelActiveList");

            this.ruleBtn.AddMsgHandler(OnRuleBtnClick);
            this.checkAssigneBtn.AddMsgHandler(OnCheckAssignBtnClick);
            this.closeBtn.AddMsgHandler(OnCloseBtnClick);
        }

        private void OnRuleBtnClick(object obj)
        {
            SendMessage(RuleBtnClickEvent);
        }

        private void OnCheckAssignBtnClick(object obj)
        {
            SendMessage(CheckAssignBtnClickEvent);
        }

        private void OnCloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                FillUIData((LJUIDataAllianceTuituData)data);

                return true;
            }
            return false;
        }

        private void FillUIData(LJUIDataAllianceTuituData data)
        {
            var tuituInfos = data.AllianceTuituInfos;

            // The scroll is reset and old items are cleared before new ones are created, so every
            // refresh rebuilds the whole list.
            tuituList.ResetPosition();
            tuituList.ClearItem();
            //创建scrolllist
            bool create = tuituList.CreateItems(tuituInfos.Count, "Item1");

            //填充数据
            if (create)
            {
                // The index follows the dictionary's enumeration order and must match the item
                // creation order: entry 0 uses Item10, and entry 12 uses Item112.
                int index = 0;
                foreach (var tuituInfo in tuituInfos)
                {
                    string name = tuituInfo.Value.TuituUI.Name;
                    int iconId = tuituInfo.Value.TuituUI.BossIcon;

                    // The item transform is searched from the panel root, while its widgets are
                    // found through the scroll list by item name.
                    var item = FindChild("Item1" + index, cachedTransform);
                    LJUILabel mapName = tuituList.FindWidget<LJUILabel>("Item1" + index, "LJUILabelArmyName");  //名字
                    LJUIImage bicon = tuituList.FindWidget<LJUIImage>("Item1" + index, "LJUIImageEquipIcon"); //图标
                    LJUIButton goBtn = tuituList.FindWidget<LJUIButton>("Item1" + index, "LJUIButtonTranscript2");//进行中，前往按钮
                    LJUIButton openBtn = tuituList.FindWidget<LJUIButton>("Item1" + index, "LJUIButtonTranscript1"); //开启开关按钮
                    LJUIProgressBar progress = tuituList.FindWidget<LJUIProgressBar>("Item1" + index, "LJUIProgressGain"); //推图进度条
                    LJUIProgressBar grayPro = tuituList.FindWidget<LJUIProgressBar>("Item1" + index, "LJUIProgressGainGray");
                    LJUIImage roundBg = tuituList.FindWidget<LJUIImage>("Item1" + index, "LJUIImageRoundBg");
                    LJUILabel leftTime = tuituList.FindWidget<LJUILabel>("Item1" + index, "LJUILabelLimit1");
                    LJUILabel rewardTime = tuituList.FindWidget<LJUILabel>("Item1" + index, "LJUILabelLimit3");

                    LJUIButton allianceClickButton = tuituList.FindWidget<LJUIButton>("Item1" + index, "LJUIButtonAlliance");
                    // The chapter key is stored as text on each button, and the click handlers
                    // parse it back with int.TryParse.
                    allianceClickButton.userData = tuituInfo.Key.ToString();     
                    
                    Transform moneyIcon = FindChild("LJUIImageMoney", item);
                    Transform limitPart = FindChild("LJUILimitPart", item); //下面显示的下部分，时间，重置按钮
                    LJUILabel money = tuituList.FindWidget<LJUILabel>("Item1" + index, "LJUILabelCount");   //重置花费

                    goBtn.userData = tuituInfo.Key.ToString();
                    openBtn.userData = tuituInfo.Key.ToString();
                    goBtn.AddMsgHandler(OnTuituBtnClick);
                    openBtn.AddMsgHandler(OnTuituBtnClick);
                    allianceClickButton.AddMsgHandler(OnTuituClick);

                    // Defaults for every item: both action buttons and the cost icon hidden, round
                    // background shown. The branches below override these.
                    goBtn.Visible = false;
                    openBtn.Visible = false;
                    UIUtils.SetActive(moneyIcon.gameObject, false);
                    roundBg.SetVisible(true);

                    rewardTime.SetText(tuituInfo.Value.RewardPass7.ToString());
                    //已经开启推图
                    if (tuituInfo.Value.IsOpen)
                    {
                        UIUtils.SetActive(moneyIcon.gameObject, true);
                        money.SetText(tuituInfo.Value.ResetCost.ToString());
                        goBtn.Visible = true;
                        openBtn.Visible = false;

                        // The bar value is rounded to two decimals while the text is truncated;
                        // for example, 0.456 gives a bar of 0.46 and the text 45%.
                        float value = (float)Math.Round(tuituInfo.Value.TotalProcess, 2);
                        progress.SetValue(value);
                        string str = ((int)(tuituInfo.Value.TotalProcess * 100)).ToString() + "%";
                        progress.SetText(str);
                        grayPro.Visible = false;
                        roundBg.SetVisible(false);

                        // The window is seven days from OpenTime, as in the detail panel.
                        TimeSpan leftTimes = tuituInfo.Value.OpenTime.AddDays(7) - LJTime.ServerTime;
                        // A finished chapter still inside its window shows the fixed seven-day
                        // text. A finished chapter past its window falls to the else branch and
                        // hides limitPart.
                        if (tuituInfo.Value.TotalProcess >= 1 && leftTimes.TotalSeconds > 0)
                        {
                            leftTime.SetTextByKeyWord("AllianceTimeShow", "7", string.Empty);
                            rewardTime.SetText(tuituInfo.Value.RewardPass7.ToString());
                        }
                        else
                        {
                            // Exactly zero seconds left is not less than zero, so that case shows
                            // a countdown of 0 days 0 hours.
                            if (leftTimes.TotalSeconds < 0)  //过期
                            {
                                UIUtils.SetActive(limitPart.gameObject, false);
                            }
                            else
                            {
                                string leftStr = string.Format(LJUIUtils.Instance.GetString("AllianceTimeOpen"), leftTimes.Days, leftTimes.Hours);
                                leftTime.SetText(leftStr);
                                rewardTime.SetText(tuituInfo.Value.RewardPass7.ToString());
                            }
                        }
                    }
                    else      //未开启推图
                    {
                        // Only the chairman can get the open button. Others keep the defaults:
                        // both buttons hidden and the background shown.
                        if (data.AlliancePdt.GetMyVocation() == LJAllianceJobType.Chairman)
                        {
                            if (tuituInfo.Value.CanOpen)   //可开启
                            {
                                UIUtils.SetActive(moneyIcon.gameObject, true);
                                money.SetText(tuituInfo.Value.OpenCost.ToString());
                                goBtn.Visible = false;
                                openBtn.Visible = true;
                                roundBg.SetVisible(false);  
                            }
                            else
                            {
                                goBtn.Visible = false;
                                openBtn.Visible = false;
                                roundBg.SetVisible(true);  
                            }
                        }
                        // A closed chapter shows an empty coloured bar with the OpenChairman text
                        // over a full grey bar, plus the seven-day text.
                        progress.SetValue(0); 
                        progress.SetTextByKeyWord("OpenChairman");
                        grayPro.Visible = true;
                        grayPro.SetValue(1); 
                        grayPro.SetText(string.Empty);
                        leftTime.SetTextByKeyWord("AllianceTimeShow", "7", string.Empty);
                    }

                    mapName.SetTextByKeyWord(name);
                    bicon.SetIcon(iconId);

                    index++;
                }
            }
            // The layout is refreshed even when CreateItems returned false.
            tuituList.RefreshLayout();
        }

        private void OnTuituBtnClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            int id = 0;
            // A null button or non-numeric userData does nothing. The go and open buttons both
            // lead to AllianceTuituClickEvent.
            if (btn != null && int.TryParse(btn.userData, out id))
            {
                LJUIDataAllianceTuituData.Instance.SelChapterId = id;
                SendMessage(AllianceTuituClickEvent);
            }
        }
        private void OnTuituClick(object obj)
        {
            LJUIButton btn = (LJUIButton)obj;
            int id = 0;
            if (btn != null && int.TryParse(btn.userData, out id))
            {
                LJUIDataAllianceTuituData.Instance.SelChapterId = id;
                // The LJUIButtonAlliance button sets the same selection but sends
                // AllianceDropClickEvent instead.
                SendMessage(AllianceDropClickEvent);
            }
        }

        public override void Destroy()
        {
            base.Destroy();

            this.ruleBtn = null;
            this.checkAssigneBtn = null;
            this.closeBtn = null;
            this.tuituList = null;
        }
    }
}
