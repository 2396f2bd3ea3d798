/*
 * Runs the assist button panel: the sign, recharge, mall box, achievement, feedback, activity and
 * maintenance buttons, plus their notice dots. IntialValues finds the widgets, wires the click
 * handlers, registers for notice changes and asks for player data once. When that data arrives, it
 * drives the activity dot. Show refreshes the dots and subscribes to the feedback dot event, and
 * Hide unsubscribes, so the two must be called in pairs. ShowMainItentanceBtn starts a countdown
 * through freshTime that ends in a relogin, and Destroy cancels it and removes every notice
 * registration made in IntialValues.
 */
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAssist : LJUIPanel
    {
        public const string GameWillMainIntentanceEvent = "GameWillMainItentance";
        public const string GameWillMainIntentanceSign = "GameWillMainItentanceSign";

        private LJUIImage _imgSignNotice;
        private LJUIImage _imgMallBoxNotice;

        private GameObject _goMallBox;

        private LJUIButton btn1;
        private LJUIButton btn2;
        private LJUIButton btn3;
        private LJUIButton btn4;
        /// <summary>
        /// Id of the running countdown timer. -1 means none is running, and ShowMainItentanceBtn
        /// and Destroy test for that value before cancelling.
        /// </summary>
        private int timer = -1;
        private LJUIButton btnInquire;
        private LJUIButton btnActivity;

        private LJUIImage imgActivityRedDot;
        
        LJUIImage _imgHelpShiftNotice;

        LJUIButton btnMainItentance = null;
        LJUILabel mainItentanceLabel = null;
        /// <summary>
        /// Seconds left on the maintenance countdown. freshTime displays it and then lowers it by
        /// one.
        /// </summary>
        private int leftTime;

        /// <summary>
        /// Player data that holds the operating activities. It stays null until OnActivityQueryOK
        /// receives it, and until then the activity dot is hidden.
        /// </summary>
        private LJPDtPlayerMe pdtData = null;

        /// <summary>
        /// The maintenance button's position as laid out in the prefab. ShowMainItentanceBtn
        /// offsets from it, so repeated calls never add shifts on top of each other.
        /// </summary>
        Vector3 btnMainItentanceStartPosition;

        public LJUIPanelAssist(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _goMallBox = FindChild("LJUIButtonOpen", cachedTransform).gameObject;

            btn1 = FindWidget<LJUIButton>("LJUIButtonSign");
            btn1.AddMsgHandler(OnSignBtnClick);
            btn2 = FindWidget<LJUIButton>("LJUIButtonBuy");
            btn2.AddMsgHandler(OnVipBtnClick);
            btn3 = FindWidget<LJUIButton>("LJUIButtonOpen");
            btn3.AddMsgHandler(OnMallBoxBtnClick);
            btn4 = FindWidget<LJUIButton>("LJUIButtonSuccess");
            btn4.AddMsgHandler(OnAchievementBtnClick);
            btnInquire = FindWidget<LJUIButton>("LJUIButtonInquire");
            btnInquire.AddMsgHandler(OnFeedbackBtnClick);
            btnActivity = FindWidget<LJUIButton>("LJUIButtonActivity");
            btnActivity.AddMsgHandler(OnActivityBtnClick);
            imgActivityRedDot = FindWidget<LJUIImage>("LJUIImageActivityNotice");
            imgActivityRedDot.SetVisible(false);

            _imgSignNotice = FindWidget<LJUIImage>("LJUIImageNotice");
            _imgSignNotice.SetVisible(false);
            _imgMallBoxNotice = FindWidget<LJUIImage>("LJUIImagePoint");
            _imgMallBoxNotice.Visible = false;
            _imgHelpShiftNotice = FindWidget<LJUIImage>("LJUIImageFeedBackNotice");
            _imgHelpShiftNotice.Visible = false;
            
            btnMainItentance = FindWidget<LJUIButton>("LJUIButtonMaintenance");
            btnMainItentance.Visible = false;
            
            // This is read before anything moves the button, so it is the unshifted layout
            // position.
            btnMainItentanceStartPosition = btnMainItentance.cachedTransform.localPosition;
            
            btnMainItentance.AddMsgHandler(OnMainItentanceBtnClick);
            
            mainItentanceLabel = FindWidget<LJUILabel>("LJUILabelMaintenance");
            btn4.Visible = true;
            // These three registrations are undone in Destroy. Any new one needs a matching
            // UnRegister there.
            LJUIDataMain.Instance.Register(LJUIDataMain.NoticeType.HeroCanSign, OnSignNoticeChange);
            LJUIDataMain.Instance.Register(LJUIDataMain.NoticeType.MallBox, OnMallBoxNoticeChange);
            LJUIDataMain.Instance.Register(LJUIDataMain.NoticeType.ActivityChange, OnActivityChanged);
            
            // The activity red dot depends on pdtData, so player data is queried once.
            if (pdtData == null)
            {
                // The result comes back through OnActivityQueryOK, which stores pdtData and
                // evaluates the activity dot.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                            new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnActivityQueryOK,
                                                             new LJDtPlayerMe.QPActivityInfo()));
            }
        }
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            // When the base refuses to show, the method returns before touching the dots or
            // subscribing to the event. Hide then still unsubscribes, which removes nothing.
            if (!base.Show(arg))
            {
                return false;
            }
            
            _imgSignNotice.Visible = LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroCanSign);
            _imgMallBoxNotice.Visible = LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.MallBox);
            // When the special shop is not open, the whole mall box button object is deactivated,
            // not just its dot.
            bool isShopOpen = LJHelperCheckOpen.Instance.CheckIsOpenJustRet(LJFunTypeEnum.ShopSpecial);
            NGUITools.SetActiveSelf(_goMallBox, isShopOpen);

            // Subscribed on every Show. Hide must run before the next Show, or the handler is
            // attached twice.
            LJHelpshift.Instance.changeRedPipEvnet += ShowRedPipNotice;
            _imgHelpShiftNotice.Visible = LJHelpshift.Instance.showNotice;
            return true;
        }

        public override void Hide()
        {
            base.Hide();
            LJHelpshift.Instance.changeRedPipEvnet -= ShowRedPipNotice;
        }

        public void ShowRedPipNotice(bool show)
        {
            _imgHelpShiftNotice.Visible = show;
        }

        public override void Destroy()
        {
            // While the scale animation is still running, destruction is only flagged through
            // delayDestroy and the method returns with nothing released.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            if (_imgSignNotice != null)
            {
                _imgSignNotice.Destroy();
                _imgSignNotice = null;
            }
            if (_imgMallBoxNotice != null)
            {
                _imgMallBoxNotice.Destroy();
                _imgMallBoxNotice = null;
            }

            if (_imgHelpShiftNotice != null)
            {
                _imgHelpShiftNotice.Destroy();
                _imgHelpShiftNotice = null;
            }

            if (btn1 != null)
            {
                btn1.ClearMessage();
                btn1.Destroy();
                btn1 = null;
            }
            if (btn2 != null)
            {
                btn2.Destroy();
                btn2 = null;
            }
            if (btn3 != null)
            {
                btn3.Destroy();
                btn3 = null;
            }
            if (btnActivity != null)
            {
                btnActivity.Destroy();
                btnActivity = null;
            }
            if (btnInquire != null)
            {
                btnInquire.Destroy();
                btnInquire = null;
            }

            // Stops a maintenance countdown that is still active, so freshTime does not fire on a
            // destroyed panel.
            if (timer != -1)
            {
                CancelTimer(timer);
            }

            LJUIDataMain.Instance.UnRegister(LJUIDataMain.NoticeType.HeroCanSign, OnSignNoticeChange);
            LJUIDataMain.Instance.UnRegister(LJUIDataMain.NoticeType.MallBox, OnMallBoxNoticeChange);
            LJUIDataMain.Instance.UnRegister(LJUIDataMain.NoticeType.ActivityChange, OnActivityChanged);
            base.Destroy();
        }
        
        /// <summary>
        /// Handles one countdown tick. It relogs in once leftTime has dropped below zero, then
        /// formats the time as minutes and zero-padded seconds. For example, leftTime 125 gives
        /// 125/60 = 2 and 125%60 = 5, so the label reads "2:05". leftTime is lowered only after it
        /// is displayed.
        /// </summary>
        private void freshTime (System.Object obj)
        {
            if (leftTime < 0 && timer != -1)
            {
                CancelTimer(timer);
                                
                LJGame.Instance.ReLogin();
            }

            string strLeftTime = (leftTime/60)+":"+ string.Format("{0:D2}",leftTime%60);
            
            if (mainItentanceLabel != null)
            {
                mainItentanceLabel.SetTextByKeyWord("MaintenanceTime",strLeftTime,string.Empty);
            }
            
            leftTime--;
        }
        
        /// <summary>
        /// Shows the maintenance button and starts a countdown of time seconds.
        /// </summary>
        public void ShowMainItentanceBtn(int time)
        {
            
            // Cancels any earlier countdown first, so only one timer ever drives freshTime.
            if (timer != -1)
            {
                CancelTimer(timer);
            }
            
            // Schedules freshTime on a 1.0 interval and keeps the id so it can be cancelled later.
            timer = SetTimer(1.0f,freshTime,false);
            
            leftTime = time;
            
            if (btnMainItentance != null)
            {
                btnMainItentance.Visible = true;
            }
                       
            // btn4's width is used to move the maintenance button beside it. If btn4 is 80 units
            // wide, the button sits at its start position plus (80, 0, 0). When btn4 is hidden,
            // the button is not moved.
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(btn4.cachedTransform);
            if (btn4.Visible)
            {
                btnMainItentance.cachedTransform.localPosition = new Vector3(bounds.size.x, 0f, 0f) +btnMainItentanceStartPosition;
            }

            // Called directly so the label shows the full time at once, without waiting for the
            // first tick.
            freshTime(null);
        }

        private void OnSignNoticeChange(object obj)
        {
            // Notice callbacks can arrive when the panel has no transform. Returning early keeps
            // them away from the widgets.
            if(cachedTransform == null)
            {
                return;
            }
            _imgSignNotice.SetVisible(LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroCanSign));
        }

        private void OnMallBoxNoticeChange(object obj)
        {
            if (cachedTransform == null)
            {
                return;
            }
            _imgMallBoxNotice.Visible = LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.MallBox);
        }
        
        private void OnMailBtnClick(object obj)
        {
        }

        private void OnSignBtnClick(object obj)
        {
            SendMessage(GameWillMainIntentanceSign);
        }

        private void OnVipBtnClick(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPanRecharge, true, false, false, null);
        }

        private void OnMallBoxBtnClick(object obj)
        {
            if (LJHelperCheckOpen.Instance.CheckIsOpen(LJFunTypeEnum.ShopSpecial, true))
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILotteryMain, true, false, false, null);
            }
        }

        private void OnAchievementBtnClick(object obj)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIGoogleAchevementDialog, true, true, false, null);
        }

        private void OnMainItentanceBtnClick(object obj)
        {
            SendMessage(GameWillMainIntentanceEvent);
        }
        
        private void OnFeedbackBtnClick(object obj)
        {
            // The unread count is cleared before the conversation opens.
            LJHelpshift.Instance.unreadCount = 0;
            LJHelpshift.Instance.ShowConversation();
        }
        
        private void OnActivityBtnClick(object obj)
        {
            // The activity panel opens as a modal with a blurred background and does not close
            // automatically.
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = false;
            arg.IsShowBlurBg = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI,
                                        new LJMsgUIShow(LJUIGlobal.IdUIActivityPanelMain, arg));
        }
        
        private void OnActivityQueryOK(LJData data)
        {
            // Any data that is not LJPDtPlayerMe is ignored, and pdtData keeps its previous value.
            LJPDtPlayerMe _playerme = data as LJPDtPlayerMe;
            if (_playerme != null)
            {
                Debug.Log("OnActivityQueryOK");
                pdtData = _playerme;
                CheckActivityRedDotState();
            }
        }
        
        /// <summary>
        /// Shows the dot if any non-null activity asks for one. The dot is hidden when the list is
        /// null or no activity asks, or while pdtData is not set yet.
        /// </summary>
        public void CheckActivityRedDotState()
        {
            bool show = false;
            if (pdtData != null && pdtData.OperatingActivities != null)
            {
                foreach (LJOperatingActivity item in pdtData.OperatingActivities)
                {
                    if (item != null && item.ShowRedDot)
                    {
                        ShowRedDot(true);
                        show = true;
                        break;
                    }
                }
            }
            
            // The loop stops at the first activity that asks for a dot, so the dot is set only
            // once in either case.
            if (show == false)
            {
                ShowRedDot(false);
            }
        }
        
        private void ShowRedDot(bool show)
        {
            imgActivityRedDot.SetVisible(show);
        }

        /// <summary>
        /// An activity change re-reads the stored pdtData rather than querying the data again.
        /// </summary>
        private void OnActivityChanged(object obj)
        {
            CheckActivityRedDotState();
        }
    }
}
