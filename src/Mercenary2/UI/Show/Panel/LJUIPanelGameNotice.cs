/*
 * Shows a notice web page inside the notice panel. On Show it disables city control and converts
 * the LeftTop anchor to screen pixels to get the web view insets. It then builds the page URL from
 * LJUIDataGameNotice with language, platform and type, and adds the saved server id for types
 * other than 1. The web view is created on the first show and only re-shown after that. Hide hides
 * it and restores control, and Destroy clears its cache and cookies and destroys its object. The
 * close button forwards a close message to LJUILogicGameNotice.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;

using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Character;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelGameNotice : LJUIPanel
    {
        GameObject goTopLeft;
        GameObject goBottomRight;

        //触摸关闭按钮 + 按钮文字，大厅轮播瀑布，初始化
        LJUIButton btnClose;
        LJUILabel labelCloseBtn;
        LJUILabel labelInit;
        Transform trsBtn;
        //webView区域
        float TopInset;
        /// <summary>
        /// TopInset and LeftInset are pixel distances from the top and left screen edges to the
        /// LeftTop anchor. They are reused for the opposite edges, so the page area is centered.
        /// </summary>
        float LeftInset;

        //内嵌的公告webview
        GameObject goWebView = null;
        /// <summary>
        /// Created on the first ShowNotice and kept across hides until Destroy.
        /// </summary>
        UniWebView _webView;

        public LJUIPanelGameNotice(int id)
            : base(id)
        {

        }
        public override void IntialValues()
        {
            goTopLeft = FindChild("LeftTop", cachedTransform).gameObject;
            goBottomRight = FindChild("RightBottom", cachedTransform).gameObject;
            btnClose = FindWidget<LJUIButton>("LJUIButtonNotice");
            labelCloseBtn = FindWidget<LJUILabel>("LJUILabelNotice");
            labelInit = FindWidget<LJUILabel>("LJUILabelLoading");

            btnClose.AddMsgHandler(OnCloseBtnClick);
            trsBtn = FindChild("LJUIButtonNotice", cachedTransform);
        }

        public override bool Show(Message.LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            LJBhvCityController.IsEnableControl = false;
            // isScreen is set only outside the guide, but Hide clears it in every case.
            if (!LJGlobal.isGuider)
            {
                LJGlobal.isScreen = true;
            }
            Camera CameraUI = GameObject.Find("UICamera").GetComponent<Camera>();
            // The world position goes to viewport and then to screen pixels. Screen y grows
            // upward, so on a 720 pixel high screen an anchor at y 650 gives TopInset 70.
            Vector3 v3 = CameraUI.ViewportToScreenPoint(CameraUI.WorldToViewportPoint(goTopLeft.transform.position));
            TopInset = Screen.height - v3.y;
            LeftInset = v3.x;
            ShowNotice();
            return true;
        }

        public override void Hide()
        {
            LJBhvCityController.IsEnableControl = true;
            LJGlobal.isScreen = false;
            if (_webView != null)
            {
                _webView.Hide();
            }
            base.Hide();
        }

        void ShowNotice()
        {
            // The button reads GameNotice before the first close and BackToGame after it; QuitGame
            // overrides both when quitGame is set.
            if (LJUIDataGameNotice.Instance.alreadyStart)
            {
                labelCloseBtn.SetText(LJUIUtils.Instance.GetString("BackToGame"));
            }
            else
            {
                labelCloseBtn.SetText(LJUIUtils.Instance.GetString("GameNotice"));
            }
            if (LJUIDataGameNotice.Instance.quitGame)
            {
                labelCloseBtn.SetText(LJUIUtils.Instance.GetString("QuitGame"));
            }

            //根据语言类型加上提示语言
            int language = LJLanguageSetting.Instance.GetLanguage();
            int pt = 0;
            int type = (int)LJUIDataGameNotice.Instance.noticeType;
            // For example, a noticeUrl of X with language 2 and type 1 gives X?l=2&pt=0&type=1. A
            // type of 2 would also append &sid= and the saved server id. The URL is rebuilt on
            // every show but is loaded only when the web view is first created.
            string url = LJUIDataGameNotice.Instance.noticeUrl + "?l=" + language + "&pt=" + pt + "&type=" + type;
            //其他三种公告类型都加入服务器id
            if (type != 1)
            {
                url += "&sid=" + LJGlobal.SaveServerId;
            }
            if (goWebView == null && !string.IsNullOrEmpty(url))
            {
                //webview需要加在uiroot下，不能加载panel上，不然会影响深度
                goWebView = new GameObject("UniWebView");
                // The object is created at the scene root rather than under the panel, as the
                // comment above requires.
                _webView = goWebView.AddComponent<UniWebView>();
                if (_webView != null)
                {
                    _webView.autoShowWhenLoadComplete = true;
                    _webView.SetShowSpinnerWhenLoading(false);
                    _webView.SetTransparentBackground(true);
                    // Cache and cookies are cleared before the first load, so the page is fetched
                    // fresh.
                    _webView.CleanCache();
                    _webView.CleanCookie();
                    _webView.OnLoadComplete += OnWebLoadComplete;
                    // The top value is also passed for the bottom edge and the left value for the
                    // right edge, which keeps the page symmetric inside the panel.
                    _webView.insets = new UniWebViewEdgeInsets((int)TopInset, (int)LeftInset, (int)TopInset, (int)LeftInset);
                    _webView.Show();
                    _webView.url = url;
                    _webView.Load();
                }
            }
            else if (_webView != null)
            {
                _webView.Show();
            }
        }

        void OnWebLoadComplete(UniWebView webView, bool success, string errorMessage)
        {
            // The loading label hides only on a successful load; after a failure it stays visible.
            if (success)
            {
                labelInit.Visible = false;
            }
        }
        public override void Destroy()
        {
            goTopLeft = null;
            goBottomRight = null;
            btnClose = null;
            labelCloseBtn = null;
            labelInit = null;
            trsBtn = null;

            if (_webView != null)
            {
                // The web view is cleared and hidden before its game object is destroyed below.
                _webView.CleanCache();
                _webView.CleanCookie();
                _webView.Hide();
                _webView = null;
            }
            if (goWebView != null)
            {
                GameObject.Destroy(goWebView);
            }
            base.Destroy();
        }

        void OnCloseBtnClick(object obj)
        {
            SendMessage(LJUIPanel.CloseBtnClickEvent);
        }
    }
}
