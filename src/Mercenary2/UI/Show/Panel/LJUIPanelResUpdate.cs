/*
 * Panel that shows the progress of a resource download. Show reads a load state and a completion
 * callback from the argument, records how many files need updating, and starts a half-second
 * timer. Each tick works out progress from how many files are still left, animates a dot string,
 * and shows the download speed or a waiting notice. It sends a close event when done or when disk
 * space runs short. ClosePanel either retries after a disk-space stop or hides the panel and calls
 * the callback.
 */
using System.Text;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelResUpdate : LJUIPanel
    {
        /// <summary>
        /// Passed to the update manager on every count query. It picks which set of files is
        /// counted.
        /// </summary>
        public int LoadState = 0;
        private LJUILabel mCurStateLabel;
        private LJUIProgressBar mProgress;
        private LJUILabel mProgressLabel;
		public LJUIButton mOKButton;
        private LJUILabel mUpdatingLabel;
        // 下载总文件
        private int mTotalFile = 0;
        private int mTimerID = 0;
        /// <summary>
        /// mDotTime is when the dot string last changed. mDotCount picks how many dots, from 1 to
        /// 3.
        /// </summary>
        private float mDotTime = 0f;
        private int mDotCount = 0;
        private OnAllResDownloaded mResHandle;

        public LJUIPanelResUpdate(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            base.IntialValues();

            mCurStateLabel = FindWidget<LJUILabel>("LJUILabelResourceExplain");
            mProgress = FindWidget<LJUIProgressBar>("LJUIProgressHeroNoGain0");
            mProgressLabel = FindWidget<LJUILabel>("LJUILabelNumber0");
            mOKButton = FindWidget<LJUIButton>("LJUIButtonOk");
            mUpdatingLabel = FindWidget<LJUILabel>("LJUILabelResourceIng");
        }

        public override void Destroy()
        {
            mCurStateLabel = null;
            mProgress = null;
            mProgressLabel = null;
            mOKButton = null;
            mUpdatingLabel = null;

            base.Destroy();
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg) == false)
                return false;
            // Precondition: arg.obj must be an object array holding an int load state at index 0
            // and an OnAllResDownloaded at index 1. Index 1 may be null, and then no callback
            // runs.
            object[] objs = arg.obj as object[];
            LoadState = (int)objs[0];
            mResHandle = objs[1] as OnAllResDownloaded;

            mOKButton.Visible = false;

            mUpdatingLabel.Visible = true;

            mCurStateLabel.SetText(string.Format(LJUIUtils.Instance.GetString("ResourceUpdateInfo"), LJGame.Instance.ResUpdateManager.GetNeedUpdateNum(LoadState)));
            mProgress.SetValue(0f);
            mProgressLabel.SetText(string.Format("0/{0}", LJGame.Instance.ResUpdateManager.GetNeedUpdateNum(LoadState)));
            // The count is read three times in Show. This stored value is the one the timer uses
            // as its total.
            mTotalFile = LJGame.Instance.ResUpdateManager.GetNeedUpdateNum(LoadState);
            mTimerID = SetTimer(0.5f, OnTimer);
            mDotTime = Time.time;
            // 资源更新的界面为最上层
            SetPanelDepth(213);
            return true;
        }

        //更新进度信息
        private void OnTimer(object o)
        {
            // When the manager reports a disk-space stop, progress is not updated. The panel shows
            // the shortage text, hides the counter and raises the close event.
            if (LJGame.Instance.ResUpdateManager.InterputByDiskSpace)
            {
                mCurStateLabel.SetText(LJUIUtils.Instance.GetString("DiscSpaceLack"));
                mProgressLabel.Visible = false;
                SendMessage(LJUIPanel.CloseBtnClickEvent);
            }
            else
            {
                // Done files equal the total minus the files still left. For example, with a total
                // of 10 and 4 left, the cursor is 6, the bar is at 0.6 and the label reads "6/10".
                int Cursor = mTotalFile - LJGame.Instance.ResUpdateManager.GetRealNeedUpdateNum(LoadState);
                float val = (float)Cursor / mTotalFile;
                mProgress.SetValue(val);
                mProgressLabel.SetText(string.Format("{0}/{1}", Cursor, mTotalFile));
                // The dots and speed are refreshed at most once a second, even though the timer
                // runs every half second.
                if (Time.time - mDotTime >= 1f)
                {
                    mDotCount++;
                    mDotTime = Time.time;
                    System.Text.StringBuilder builder = new StringBuilder();
                    // Pads the dots to three characters so the text does not shift. A count of 0
                    // mod 3 gives a dot and two spaces, 1 gives two dots and a space, and 2 gives
                    // three dots.
                    for (int i = 0; i <= (mDotCount % 3); i++)
                    {
                        builder.Append(".");
                    }
                    for (int i = 0; i < 2 - (mDotCount % 3); i++)
                    {
                        builder.Append(" ");
                    }

                    // At or below the low-speed value, the waiting text is shown. Otherwise bytes
                    // per second are divided by 1024 and cut to an int (5120 shows 5), and the
                    // float sample is added to DownloadSpeeds.
                    if (LJGame.Instance.ResUpdateManager.DownloadSpeed <= LJGame.Instance.ResUpdateManager.LowSpeedValue)
                    {
                        mUpdatingLabel.SetText(LJUIUtils.Instance.GetString("NetworkWaiting") + builder.ToString());
                    }
                    else
                    {
                        mUpdatingLabel.SetText(string.Format(LJUIUtils.Instance.GetString("DownloadSpeed"), (int)(LJGame.Instance.ResUpdateManager.DownloadSpeed / 1024f)) + "Kb/s");
                        LJGame.Instance.ResUpdateManager.DownloadSpeeds.Add(LJGame.Instance.ResUpdateManager.DownloadSpeed / 1024f);
                    }
                }
                // Completion is reached when no files are left. The timer is cancelled before the
                // close event so the tick does not run again.
                if (Cursor == mTotalFile)
                {
                    mUpdatingLabel.Visible = false;
                    mCurStateLabel.SetText(LJUIUtils.Instance.GetString("DownloadSucceed"));
                    CancelTimer(mTimerID);
                    SendMessage(LJUIPanel.CloseBtnClickEvent);
                }
            }
        }

        private void OnOKButtonPressed(object o)
        {
            // The OK press uses the same close event as the timer.
            SendMessage(LJUIPanel.CloseBtnClickEvent);
        }

        /// <summary>
        /// 点击ok按钮
        /// </summary>
        public void ClosePanel()
        {
            // After a disk-space stop, closing first checks the space again. If there is now room,
            // the counter and text come back and the download continues. If not, nothing changes
            // and the panel stays open.
            if (LJGame.Instance.ResUpdateManager.InterputByDiskSpace)
            {
                LJGame.Instance.ResUpdateManager.CheckDiskSpace();
                if (!LJGame.Instance.ResUpdateManager.InterputByDiskSpace)
                {
                    mOKButton.Visible = false;
                    mProgressLabel.Visible = true;
                    mCurStateLabel.SetText(string.Format(LJUIUtils.Instance.GetString("ResourceUpdateInfo"), LJGame.Instance.ResUpdateManager.GetNeedUpdateNum(LoadState)));
                    LJGame.Instance.ResUpdateManager.ContinueDownload();
                }
            }
            else
            {
                // The panel is hidden and RemoveReserve runs before the completion callback, so
                // the callback runs after both.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIResUpdate));
                LJGame.Instance.ResUpdateManager.RemoveReserve();
                // 资源更新完成
                if (mResHandle != null)
                {
                    mResHandle();
                }
            }
        }
    }
}
