/*
 * Drives the detail view for the alliance chapter chosen in
 * LJUIDataAllianceTuituData.SelChapterId; buttons only raise panel messages, and reset is limited
 * to the chairman. While shown, the panel registers FreshUICallBack on the shared data object, so
 * each data refresh re-runs SetData. SetData destroys old progress-bar copies, rewrites the
 * challenge count and time labels, and schedules DelayShow 0.6 seconds later. DelayShow places a
 * copy of the template progress bar over the current mission entity, converting its position from
 * the map camera into UI space. Hide and Destroy unregister the callback.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Logic.Map;
using Cymevel.Mercenary2.Entity.Map;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceTuitu : LJUIPanel
    {
        /// <summary>
        /// Message names raised through SendMessage by the button handlers below.
        /// </summary>
        public const string RuleBtnClickEvent = "RuleBtnClickEvent";
        public const string ResetBtnClickEvent = "ResetBtnClickEvent";
        public const string DamageBtnClickEvent = "DamageBtnClickEvent";
        public const string RewardBtnClickEvent = "RewardBtnClickEvent";

        private LJUIButton ruleBtn;
        private LJUIButton resetBtn;
        private LJUILabel titleLabel;
        private LJUILabel leftTimesLabel;
        private LJUILabel leftRewardLabel;

        private LJUIButton damageBtn;
        private LJUIButton rewardBtn;

        private LJUIProgressBar progressBar;

        private LJUILabel rewardDescLabel;

        /// <summary>
        /// Copies of progressBar made by UpdateMissionProgress. ClearProgressBar destroys every
        /// copy, so repeated refreshes do not stack bars.
        /// </summary>
        private List<GameObject> progressBarObj = new List<GameObject>();

        /// <summary>
        /// Id of the pending DelayShow timer, or -1 when none is pending.
        /// </summary>
        private int delayTimerId = -1;

        public LJUIPanelAllianceTuitu(int id) : base(id) { }

        public override void IntialValues()
        {
            this.ruleBtn = this.FindWidget<LJUIButton>("LJUIButtonSdate");
            this.resetBtn = this.FindWidget<LJUIButton>("LJUIButtonReset");
            this.ruleBtn.AddMsgHandler(OnRuleBtnClick);
            this.resetBtn.AddMsgHandler(OnResetBtnClick);
            this.titleLabel = this.FindWidget<LJUILabel>("LJUILableTitle4");
            this.leftTimesLabel = this.FindWidget<LJUILabel>("LJUILabelTime2");
            this.leftRewardLabel = this.FindWidget<LJUILabel>("LJUILabelTime4");
            this.damageBtn = this.FindWidget<LJUIButton>("LJUIButtonRanking");
            this.rewardBtn = this.FindWidget<LJUIButton>("LJUIButtonArticle");
            this.progressBar = this.FindWidget<LJUIProgressBar>("LJUIProgressHeroHp");
            this.rewardDescLabel = this.FindWidget<LJUILabel>("LJUILabelTime3");

            // The template bar stays hidden; only its instantiated copies are shown.
            this.progressBar.Visible = false;
            this.damageBtn.AddMsgHandler(OnDamageBtnClick);
            this.rewardBtn.AddMsgHandler(OnRewardBtnClick);

            // The reset button is shown only to the chairman, and OnResetBtnClick checks the role
            // again on click.
            resetBtn.Visible = (LJUIDataAllianceTuituData.Instance.AlliancePdt.GetMyVocation() == LJAllianceJobType.Chairman);
        }

        //规则
        private void OnRuleBtnClick(object obj)
        {
            this.SendMessage(RuleBtnClickEvent);
        }

        //重置
        private void OnResetBtnClick(object obj)
        {
            // The role is rechecked at click time. Anyone else gets error 167, and no
            // ResetBtnClickEvent is sent.
            if (LJUIDataAllianceTuituData.Instance.AlliancePdt.GetMyVocation() != LJAllianceJobType.Chairman)
            {
                //您不能进行此操作
                LJUIUtils.Instance.ShowUIErrorInfo(167);
                return;
            }
            this.SendMessage(ResetBtnClickEvent);
        }

        //领奖
        private void OnRewardBtnClick(object obj)
        {
            this.SendMessage(RewardBtnClickEvent);
        }

        //输出排行
        private void OnDamageBtnClick(object obj)
        {
            this.SendMessage(DamageBtnClickEvent);
        }

        public override bool Show(Message.LJMsgUIShow.MsgArg arg)
        {
            // Registering here means data refreshes reach the panel only while it is shown; Hide
            // clears the callback again.
            LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel = FreshUICallBack;
            return base.Show(arg);
        }

        public override void Hide()
        {
            LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel = null;
            base.Hide();
        }

        public override void Destroy()
        {
            base.Destroy();
            // Cleared after base.Destroy so that the shared data object keeps no delegate to this
            // panel.
            LJUIDataAllianceTuituData.Instance.FreshAllianceTuituPanel = null;

            this.ruleBtn = null;
            this.resetBtn = null;
            this.titleLabel = null;
            this.leftTimesLabel = null;
            this.leftRewardLabel = null;
            this.damageBtn = null;
            this.rewardBtn = null;
            this.progressBar = null;
            this.rewardDescLabel = null;
            this.progressBarObj.Clear();
        }

        private void FreshUICallBack(object obj)
        {
            this.SetData(LJUIDataAllianceTuituData.Instance);
        }

        public override bool SetData(LJUIData data)
        {
            // A redraw happens only when the base accepts the data. Other LJUIData types that pass
            // the base check skip the redraw but still return true.
            if (base.SetData(data))
            {
                if (data is LJUIDataAllianceTuituData)
                {
                    // Old bar copies are destroyed before UpdateUI schedules new ones.
                    ClearProgressBar();

                    UpdateUI((LJUIDataAllianceTuituData)data);

                    if (LJUIDataMain.Instance.topMenuStateCallBack != null)
                    {
                        // Passes false to the main top-menu callback when one is registered.
                        LJUIDataMain.Instance.topMenuStateCallBack(false);
                    }
                }
                return true;
            }
            return false;
        }

        private void ClearProgressBar()
        {
            for (int i = 0; i < progressBarObj.Count; i++)
            {
                UnityEngine.Object.DestroyImmediate(progressBarObj[i]);
            }
            progressBarObj.Clear();
        }

        void UpdateUI(LJUIDataAllianceTuituData data)
        {
            AllianceTuituInfo tuituInfo = null;
            // If the selected chapter has no entry, nothing is updated and no DelayShow is
            // scheduled.
            if (data.AllianceTuituInfos.TryGetValue(data.SelChapterId, out tuituInfo))
            {
                // Shows remaining over maximum challenges; for example, a maximum of 5 with 2 used
                // gives 3/5.
                leftTimesLabel.SetText((tuituInfo.MaxChallTimes - tuituInfo.ChallengeTimes) + "/" +
                    tuituInfo.MaxChallTimes, 0);
                // The chapter window ends seven days after OpenTime, so a negative span means the
                // window has passed.
                TimeSpan leftTimes = tuituInfo.OpenTime.AddDays(7) - LJTime.ServerTime;
                // A finished chapter (TotalProcess at least 1) shows the MailSettingTitle7 text
                // instead of a countdown, whether or not its window has passed.
                if (tuituInfo.TotalProcess >= 1)
                {
                    this.leftRewardLabel.SetVisible(true);
                    this.rewardDescLabel.SetVisible(false);
                    leftRewardLabel.SetTextByKeyWord("MailSettingTitle7");
                }
                else
                {
                    if (leftTimes.TotalSeconds < 0)  //过期
                    {
                        this.leftRewardLabel.SetVisible(false);
                        this.rewardDescLabel.SetVisible(false);
                    }
                    else
                    {
                        // The LimitTime format gets only days and hours. For example, 2 days 5
                        // hours 40 minutes left passes 2 and 5, and the minutes are dropped.
                        string leftStr = string.Format(LJUIUtils.Instance.GetString("LimitTime"), leftTimes.Days, leftTimes.Hours);
                        this.leftRewardLabel.SetVisible(true);
                        this.rewardDescLabel.SetVisible(true);
                        leftRewardLabel.SetText(leftStr, 0);
                    }
                }

                if (titleLabel != null)
                {
                    titleLabel.SetTextByKeyWord(tuituInfo.TuituUI.Name);
                }

                // Cancelling the earlier timer keeps a single DelayShow pending when refreshes
                // arrive less than 0.6 seconds apart.
                if (delayTimerId != -1)
                {
                    CancelTimer(delayTimerId);
                }
                delayTimerId = SetTimer(0.6f, DelayShow, false);
            }
        }

        void DelayShow(object obj)
        {
            AllianceTuituInfo tuituInfo;
            // The selected chapter is read again when the timer fires, so a selection change
            // during the delay is picked up.
            if (LJUIDataAllianceTuituData.Instance.AllianceTuituInfos.TryGetValue(LJUIDataAllianceTuituData.Instance.SelChapterId, out tuituInfo))
            {
                UpdateMissionProgress(tuituInfo);
            }
            // Resetting the id to -1 stops the next UpdateUI from cancelling a timer that has
            // already fired.
            CancelTimer(delayTimerId);
            delayTimerId = -1;
        }

        private void UpdateMissionProgress(AllianceTuituInfo tuituInfo)
        {
            LJMap map = LJMapManager.Instance.GetCurMap();
            if (null != map)
            {
                AllianceTuituInfo obj = null;
                if (!LJUIDataAllianceTuituData.Instance.AllianceTuituInfos.TryGetValue(LJUIDataAllianceTuituData.Instance.SelChapterId, out obj))
                {
                    return;
                }

                // Only the entity whose MissionId equals the chapter's CurMissionId gets a bar.
                List<LJEntityMission> ens = map.GetCurMissionEntity();
                if (null != ens && ens.Count > 0)
                {
                    foreach (var en in ens)
                    {
                        if (obj.CurMissionId == en.MissionId)
                        {
                            Vector3 cv = en._entityPic.GetPosition();
                            GameObject cameraObj = GameObject.Find("MapCamera");
                            if (cameraObj != null)
                            {
                                Camera camera = cameraObj.camera;
                                if (camera != null)
                                {
                                    // The entity's world position goes to screen pixels through
                                    // MapCamera, then back to world space through the current UI
                                    // camera, then into the template parent's local space, so the
                                    // bar sits over the entity on screen. Without a MapCamera
                                    // object no bar is made.
                                    cv = camera.WorldToScreenPoint(cv);
                                    cv = UICamera.currentCamera.ScreenToWorldPoint(cv);


                                    // The copy is parented beside the template and added to
                                    // progressBarObj before its value is set, so ClearProgressBar
                                    // can always remove it.
                                    GameObject go = GameObject.Instantiate(progressBar.cachedTransform.gameObject) as GameObject;
                                    go.transform.parent = progressBar.cachedTransform.parent;
                                    go.transform.localScale = Vector3.one;
                                    go.transform.localPosition = go.transform.parent.transform.InverseTransformPoint(cv);
                                    go.SetActive(true);
                                    var proBs = go.GetComponentInChildren<UIProgressBar>();
                                    progressBarObj.Add(go);
                                    if (proBs != null)
                                    {
                                        UILabel label = proBs.transform.gameObject.GetComponentInChildren<UILabel>();
                                        float value = 0;
                                        // The current mission uses its partial progress, an
                                        // earlier mission counts as done (1), and a later one as
                                        // 0.
                                        if (en.MissionId == tuituInfo.CurMissionId)
                                        {
                                            value = tuituInfo.CurMissionProgress;
                                        }
                                        else if (en.MissionId < tuituInfo.CurMissionId)
                                        {
                                            value = 1;
                                        }
                                        else
                                        {
                                            value = 0;
                                        }

                                        // A full bar means the mission is done. Every copy,
                                        // including this one, is destroyed and the method returns.
                                        if (value == 1)
                                        {
                                            this.ClearProgressBar();
                                            return;
                                        }

                                        proBs.value = value;
                                        proBs.alpha = 1;
                                        // The percentage is truncated; for example, 0.456 shows
                                        // 45%.
                                        label.text = (int)(value * 100) + "%";
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //回到联盟界面
        public override void SwitchTop()
        {
            base.SwitchTop();
            // After the base switch, sets IsBackToAlliance on the fight data.
            LJUIDataFight.Instance.IsBackToAlliance = true;
        }

        public override void SwitchBack()
        {
            base.SwitchBack();
        }
    }
}
