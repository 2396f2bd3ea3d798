/*
 * Positions a tooltip at a stored point and shows one of two layouts. The stamina layout shows
 * purchases used against the VIP limit and countdowns to the next stamina point and to full
 * stamina. The alliance layout shows keyword text, or contribution text built from the daily
 * limit. SetData chooses the layout from the LJUIDataPhysicalTip flags and computes recTime and
 * allRecTime. It then calls UpdateTime and, while the shared timerStart is false, registers a
 * timer that keeps calling UpdateTime. Destroy cancels that timer.
 */
using System;
using UnityEngine;

using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPhysicalTip : LJUIPanel
    {
        private UISprite sprImgBg;
        /// <summary>
        /// Used by Show to shift the tip so it sits left of and below tipsLocation.
        /// </summary>
        private Vector2 imgBgSize;

        private LJUILabel labelBuyTimes;
        private LJUILabel labelNextRecLast;
        private LJUILabel labelFullRecLast;
        private LJUILabel labelAlliance;

        /// <summary>
        /// recTime is when the next stamina point arrives and allRecTime is when stamina becomes
        /// full; UpdateTime counts down to both.
        /// </summary>
        private DateTime recTime;
        private DateTime allRecTime;
        /// <summary>
        /// -1 means no timer is registered; otherwise it holds the handle that Destroy passes to
        /// CancelTimer.
        /// </summary>
        private int      timer = -1;

        public LJUIPanelPhysicalTip(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            sprImgBg = FindChild("LJUIImageTipsBg").GetComponent<UISprite>();
            imgBgSize = sprImgBg.GetComponent<UISprite>().localSize;
            labelBuyTimes = FindWidget<LJUILabel>("LJUILabelTipsValue1");
            labelNextRecLast = FindWidget<LJUILabel>("LJUILabelTipsValue2");
            labelFullRecLast = FindWidget<LJUILabel>("LJUILabelTipsValue3");
            labelAlliance = FindWidget<LJUILabel>("LJUILabelFaction");

            SetPanelDepth(209);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }

            // Re-reads the background size on every show, so the offset uses the current size
            // rather than the one captured in IntialValues.
            imgBgSize = sprImgBg.GetComponent<UISprite>().localSize;
            cachedTransform.position = LJUIDataPhysicalTip.Instance.tipsLocation;
            int offert = 0;
            if (LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin)
            {
                offert = 50;
            }
            // After moving to tipsLocation in world space, the local position shifts left by half
            // the background width and down by its full height. For example, a 200×100 background
            // shifts by (-100, -100), or by (-100, -150) when showAlliancePlayerCoin adds 50.
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x - imgBgSize.x/2,
                                                        cachedTransform.localPosition.y - imgBgSize.y - offert,
                                                        cachedTransform.localPosition.z);
            return true;
        }
        public override void Destroy()
        {
            // While the scale animation is still running, destruction is deferred by setting
            // delayDestroy and returning; the timer keeps running until a later Destroy completes.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            sprImgBg = null;
            labelBuyTimes = null;
            labelNextRecLast = null;
            labelFullRecLast = null;
            labelAlliance = null;
            CancelTimer(timer);
            timer = -1;
            base.Destroy();
        }

        

        private void UpdateTime(object obj = null)
        {

            // Once current stamina reaches the maximum, both countdowns show zero and recTime is
            // no longer advanced.
            if (LJUIDataMain.Instance.curStren >= LJUIDataMain.Instance.maxStren)
            {
                labelNextRecLast.SetText("00:00:00");
                labelFullRecLast.SetText("00:00:00");
                return;
            }

            // Moves recTime forward by one recovery period when it has passed. For example, with a
            // 6-minute period and recTime 10:18, a tick at 10:18:00 sets recTime to 10:24. Only
            // one period is added per call.
            if (LJTime.ServerTime >= recTime)
            {
                recTime = recTime.AddMinutes(LJUIDataMain.Instance.physicalRecoverTime);
            }

            // Notes: 体力时间
            TimeSpan tmSpan = recTime - LJTime.ServerTime;
            labelNextRecLast.SetText(LJUIUtils.Instance.GetCountDownTime(tmSpan));

            // Notes: 完全恢复时间
            tmSpan = allRecTime - LJTime.ServerTime;
            // allRecTime is fixed in SetData and is not advanced here, so this countdown simply
            // runs down to that moment.
            labelFullRecLast.SetText(LJUIUtils.Instance.GetCountDownTime(tmSpan));

        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <returns>设置是否成功</returns>
        public override bool SetData(LJUIData data)
        {


            if (base.SetData(data))
            {

                if (data is LJUIDataPhysicalTip)
                {
                    // Nothing in this class sets physicalTipShow back to false.
                    LJUIDataPhysicalTip.Instance.physicalTipShow = true;
                    // Alliance mode hides the parents of the three stamina rows and shows the
                    // alliance row's parent. The stamina branch does the reverse.
                    if (LJUIDataPhysicalTip.Instance.showAllianceCoin)
                    {
                        ///联盟铜钱修改
                        labelBuyTimes.cachedTransform.parent.gameObject.SetActive(false);
                        labelNextRecLast.cachedTransform.parent.gameObject.SetActive(false);
                        labelFullRecLast.cachedTransform.parent.gameObject.SetActive(false);
                        labelAlliance.cachedTransform.parent.gameObject.SetActive(true);
                        if (!LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin)
                        {
                            labelAlliance.SetTextByKeyWord(LJUIDataPhysicalTip.Instance.showAllianceTipKey);
                        }
                        else
                        {
                            // The format receives three values in order: the alliance's daily
                            // contribution limit, today's contribution, then the limit again.
                            string dayGiftItem = LJUIUtils.Instance.GetAllianceMasterTab().ContributionDailyLimit.ToString();
                            string contributionStr = LJUIUtils.Instance.GetString(LJUIDataPhysicalTip.Instance.showAllianceTipKey,
                                new string[] { dayGiftItem, LJUIDataMain.Instance.dayContribution.ToString(), dayGiftItem });
                            labelAlliance.SetText(contributionStr);
                        }
                    }
                    else
                    {
                        ///普通体力提示
                        labelBuyTimes.cachedTransform.parent.gameObject.SetActive(true);
                        labelNextRecLast.cachedTransform.parent.gameObject.SetActive(true);
                        labelFullRecLast.cachedTransform.parent.gameObject.SetActive(true);
                        labelAlliance.cachedTransform.parent.gameObject.SetActive(false);
                        // Displayed as "purchases used/purchases allowed at the current VIP
                        // level".
                        labelBuyTimes.SetText(LJUIDataExchangeGold.Instance.buyPhysicalTime + "/" +
                                              LJUIDataBuyPhysical.Instance.NowVipBuyPhysicalTimes());

                        recTime = LJTime.ServerTime;
                        // Minutes until the next multiple of the recovery period within the hour.
                        // For example, with a period of 6 at 10:14:37, 14 % 6 = 2, so restMin = 4.
                        // When the minute is already a multiple, restMin equals a full period. A
                        // period of 0 throws DivideByZeroException.
                        int restMin = LJUIDataMain.Instance.physicalRecoverTime - recTime.Minute%
                                      LJUIDataMain.Instance.physicalRecoverTime;
                        // The time is truncated to the whole minute before restMin is added, so
                        // 10:14:37 with restMin 4 gives a recTime of 10:18:00.
                        recTime = new DateTime(LJTime.ServerTime.Year, LJTime.ServerTime.Month, LJTime.ServerTime.Day,
                                               LJTime.ServerTime.Hour, LJTime.ServerTime.Minute, 0).AddMinutes(restMin);
                        // Full recovery comes after the next point plus one period for each
                        // remaining point beyond it. For example, with max 100, current 97, a
                        // period of 6 and restMin 4, that is 4 + (100 - 97 - 1) × 6 = 16 minutes,
                        // giving 10:30:00 from a base of 10:14:00.
                        allRecTime = new DateTime(LJTime.ServerTime.Year, LJTime.ServerTime.Month, LJTime.ServerTime.Day,
                                                  LJTime.ServerTime.Hour, LJTime.ServerTime.Minute, 0).AddMinutes(restMin +
                                                                                                                  (
                                                                                                                      LJUIDataMain
                                                                                                                          .Instance
                                                                                                                          .
                                                                                                                          maxStren -
                                                                                                                      LJUIDataMain
                                                                                                                          .Instance
                                                                                                                          .
                                                                                                                          curStren -
                                                                                                                      1)*
                                                                                                                  LJUIDataMain
                                                                                                                      .Instance
                                                                                                                      .
                                                                                                                      physicalRecoverTime);

                        // Fills both countdown labels immediately, so they are correct before the
                        // timer first fires.
                        UpdateTime();
                        // The shared flag stops a second timer being registered when SetData runs
                        // again before PanelHide clears it. The returned handle is kept so Destroy
                        // can cancel the timer.
                        if (!LJUIDataPhysicalTip.Instance.timerStart)
                        {
                            LJUIDataPhysicalTip.Instance.timerStart = true;
                            timer = -1;
                            timer = SetTimer(1, UpdateTime);
                        }

                    }
                }

                // Returns true even when data is not an LJUIDataPhysicalTip, in which case no
                // layout is changed.
                return true;
            }

            return false;
        }
    }
}
