/*
 * Holds the shared state for the in-game notice panel: the notice kind, the page URL, whether
 * closing should quit the game, and whether the notice has been closed once. Each entry point sets
 * noticeType and noticeUrl, and sometimes quitGame, before asking the UI utility to open the
 * notice panel. The panel and its logic then read these fields. The city and general checks decide
 * from the login server's NoticeState and the selected entry's own NoticeState, while the login
 * check handles the maintenance case.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataGameNotice : LJUIData
    {
        /// <summary>
        /// The cached instance is replaced with a new one once it reports IsDispose, so the getter
        /// does not hand out a disposed object.
        /// </summary>
        static LJUIDataGameNotice handler = null;
        public static LJUIDataGameNotice Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataGameNotice();
                }
                return handler;
            }
        }

        /// <summary>
        /// The notice panel casts this to int and sends it as the type query value; value 1 is the
        /// only one sent without a server id.
        /// </summary>
        public GameNoticeType noticeType;

        public string noticeUrl = string.Empty;

        /// <summary>
        /// The notice logic sets this on the first close, and the panel then shows BackToGame
        /// instead of GameNotice on its button.
        /// </summary>
        public bool alreadyStart = false;

        /// <summary>
        /// Only the login maintenance check sets this, and ShowGameWillMainItentanceNotice clears
        /// it; CheckGameNoticeState leaves it unchanged.
        /// </summary>
        public bool quitGame = false;

        /// <summary>
        /// States 1 and 3 are the only ones shown at city. For example, NoticeState 2 returns false
        /// here without touching any field.
        /// </summary>
        public bool CheckToShowGameNoticeAtCity()
        {
            if (LJUIDataLoginServer.Instance.NoticeState == 1 ||
                LJUIDataLoginServer.Instance.NoticeState == 3)
            {
                return CheckGameNoticeState();
            }
            return false;
        }

        /// <summary>
        /// The selected entry's NoticeUrl wins when it is non-empty; otherwise the login server's
        /// URL is used.
        /// </summary>
        string CheckUrl()
        {
            if (!string.IsNullOrEmpty(LJUIDataLoginMain.Instance.selData.NoticeUrl))
            {
                return LJUIDataLoginMain.Instance.selData.NoticeUrl;
            }
            return LJUIDataLoginServer.Instance.NoticeUrl;
        }

        /// <summary>
        /// 检查游戏内公告状态
        /// </summary>
        public bool CheckGameNoticeState()
        {
            // The type is set before the state test, so an unmatched state still leaves noticeType
            // as NormalNotice and returns false.
            noticeType = GameNoticeType.NormalNotice;
            if (LJUIDataLoginServer.Instance.NoticeState == 1
                || LJUIDataLoginServer.Instance.NoticeState == 2)
            {
                noticeUrl = CheckUrl();
                return ShowNoticePanel();
            }
            else if (LJUIDataLoginServer.Instance.NoticeState == 3
                || LJUIDataLoginServer.Instance.NoticeState == 4)
            { 
                // For states 3 and 4, CheckUrl is used only when the selected entry's NoticeState
                // is 1; in every other case the server URL is taken even if the entry has its own
                // URL.
                if (LJUIDataLoginMain.Instance.selData.NoticeState == 1)
                {
                    noticeUrl = CheckUrl();
                    return ShowNoticePanel();
                }
                noticeUrl = LJUIDataLoginServer.Instance.NoticeUrl;//url从服务器拿
                return ShowNoticePanel();
            }
            return false;
        }
        public bool CheckToShowGameNoticeAtLogin()
        {
            // Returns true to tell the caller that the maintenance notice took over;
            // ShowNoticePanel's result is not used.
            if (LJUIDataLoginServer.Instance.MaintenanceNoticeState == 1)
            {
                quitGame = true;
                noticeType = GameNoticeType.MaintenanceNotice;
                noticeUrl = LJUIDataLoginServer.Instance.MaintenanceNoticeUrl;
                ShowNoticePanel();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows an upcoming maintenance notice for the given URL and clears quitGame, so closing
        /// it only hides the panel.
        /// </summary>
        public void ShowGameWillMainItentanceNotice(string url)
        {
            noticeType = GameNoticeType.MaintenanceWillNotice;
            quitGame = false;
            noticeUrl = url;
            ShowNoticePanel();
        }

        /// <summary>
        /// Always returns true, so the callers' results only say whether a state matched.
        /// </summary>
        private bool ShowNoticePanel()
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIGameNotice);
            return true;
        }
    }
}
