/*
 * Shows a tip panel with a countdown to the next stamina recovery. IntialValues caches the
 * background sprite, its size and the countdown label. SetData sets the next recovery moment,
 * draws it once and, if the shared tip data's timerStart flag is unset, starts a repeating
 * UpdateTime timer. UpdateTime shows zeros at full stamina and otherwise counts down to recTime,
 * moving it on by one interval once it passes. Destroy waits for the scale animation, then drops
 * references and cancels the timer.
 */
using System;
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Resource;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelEngraveTip : LJUIPanel
    {
        //spriteNode
        private UISprite sprImgBg;
        private Vector2 imgBgSize;

        //labelNode
        private LJUILabel labelBuyTimes;
        private LJUILabel labelNextRecLast;
        private LJUILabel labelFullRecLast;

        //RecoveryTime
        private DateTime recTime;
        private DateTime allRecTime;

        //TimerRefresh
        private int timer = -1;

        public LJUIPanelEngraveTip(int id) :
            base(id)
        {
        }

        public override void IntialValues()
        {
            //spriteNode
            sprImgBg = FindChild("LJUIImageTipsBg", cachedTransform).GetComponent<UISprite>();
            imgBgSize = sprImgBg.GetComponent<UISprite>().localSize;

            //labelNode
            labelNextRecLast = FindWidget<LJUILabel>("LJUILabelEngraveTime");

            SetPanelDepth(209);
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }

            return true;
        }

        public override void Destroy()
        {
            // While the scale animation is unfinished, the panel only sets delayDestroy and
            // returns, keeping its references and timer.
            if (!isScaleDone){
                delayDestroy = true;
                return;
            }

            sprImgBg = null;
            labelBuyTimes = null;
            labelNextRecLast = null;
            labelFullRecLast = null;

            // Cancelling the timer stops UpdateTime from touching labels that are nulled just
            // above.
            CancelTimer(timer);
            timer = -1;

            base.Destroy();
        }

        //TimerRefresh
        private void UpdateTime(object obj = null)
        {
            //TimerRefresh1 - Rec Time
            if (LJUIDataMain.Instance.StaminaPoint >= LJUIDataMain.Instance.StaminaPointMax)
            {
                // At or above the maximum there is nothing to wait for, so the countdown reads all
                // zeros.
                labelNextRecLast.SetText("00:00:00");
            }else{
                // Once server time reaches recTime, it moves forward by exactly one recovery
                // interval per call.
                if(LJTime.ServerTime >= recTime){
                    recTime = recTime.AddMinutes(LJUIDataMain.Instance.staminaPointRecoverTime);
                }
                TimeSpan time = recTime - LJTime.ServerTime;

                labelNextRecLast.SetText(LJUIUtils.Instance.GetCountDownTime(time, true));
            }
                       
            
        }

        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if(data is LJUIDataEngraveTip){

                    LJUIDataEngraveTip.Instance.EngraveTipShow = true;

                    //RecoveryTime
                    recTime = LJTime.ServerTime;
                    // Minutes to the next multiple of the recovery interval; with interval 5 at
                    // minute 12, 12 % 5 = 2 gives 3, and at minute 10 it gives a full 5, never 0.
                    int interval = LJUIDataMain.Instance.staminaPointRecoverTime - recTime.Minute % LJUIDataMain.Instance.staminaPointRecoverTime;
                    // Seconds are dropped so the target lands on a whole minute, e.g. 14:12:40
                    // becomes 14:12:00 and then 14:15:00.
                    recTime = new DateTime(LJTime.ServerTime.Year, LJTime.ServerTime.Month, LJTime.ServerTime.Day, LJTime.ServerTime.Hour, LJTime.ServerTime.Minute, 0);
                    recTime = recTime.AddMinutes(interval);

                    allRecTime = new DateTime(LJTime.ServerTime.Year, LJTime.ServerTime.Month, LJTime.ServerTime.Day, LJTime.ServerTime.Hour, LJTime.ServerTime.Minute, 0);
                    allRecTime = allRecTime.AddMinutes(interval + (LJUIDataMain.Instance.StaminaPoint - LJUIDataMain.Instance.StaminaPointMax - 1) * LJUIDataMain.Instance.staminaPointRecoverTime);

                    // Drawn once here so the label is right before the first timer tick.
                    UpdateTime();

                    //复原计时器
                    if (!LJUIDataEngraveTip.Instance.timerStart)
                    {
                        LJUIDataEngraveTip.Instance.timerStart = true;

                        timer = -1;
                        timer = SetTimer(1f, UpdateTime);
                    }
                }

                return true;
            }
            
            return false;
        }
    }
}
