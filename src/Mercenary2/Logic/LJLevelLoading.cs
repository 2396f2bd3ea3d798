/*
 * Drives a loading-screen progress value from 0 to 1 through the data and UI message system. Begin
 * resets progress, asks for the level-loading data (whose reply opens the loading UI), publishes 0
 * and starts a background thread. Under a lock on LJGlobal.MainThreadObject, that thread moves
 * progress toward the target set by SetProgress and adds a small constant creep. Update, called by
 * the owner each frame, publishes any increase. Once progress has reached 1 and SetProgress has
 * reported 1, Update hides the UI and calls the handler, unless ManualOver is set.
 */
using System.Threading;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.Logic
{
    public sealed class LJLevelLoading
    {
        private LevelLoadedHandler handler;

        private float progress;
        private float lastProgress;
        private float newProgress;
        private float speed;

        private Thread loadingThread;

        /// <summary>
        /// Set by SetProgress when a value of 1 or more arrives; Update clears it on completion so
        /// the handler fires once.
        /// </summary>
        bool bLoadOk;
        /// <summary>
        /// While true, Update holds back hiding the UI and calling the handler even after loading
        /// is done.
        /// </summary>
        public bool ManualOver;

        public LJLevelLoading()
        {
            bLoadOk = false;
        }

        public void Begin(LevelLoadedHandler handler)
        {
            this.handler = handler;
            progress = 0;
            lastProgress = 0;

            //引入数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLevelLoading, OnDataQueried, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtLevelLoading, new LJDtLevelLoading.OPProgress() { NewProgress = 0 }));

            //启动线程
            loadingThread = new Thread(LoadingThreadProc);
            loadingThread.Start();
        }

        private void OnDataQueried(LJData data)
        {
            //打开ui
            LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
            msgArg.IsModel = true;
            msgArg.IsCloseAuto = false;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUILevelLoading, msgArg));
        }

        void LoadingThreadProc()
        {

            while (true)
            {
                lock (Cymevel.Mercenary2.LJGlobal.MainThreadObject)
                {
                    // Speed is the gap to the target divided by 0.5, scaled by RealDelta:
                    // SetProgress(0.8) at progress 0.2 gives a speed of 1.2.
                    if (progress < newProgress)
                        progress += speed * LJTime.RealDelta;
                    if (progress < 1.0f)
                    {
                        // The creep alone guarantees the loop ends: 0.0015 per pass reaches 1 from
                        // 0 after about 667 passes, even if SetProgress is never called.
                        progress += 0.0015f;
                    }               
                }

                if (progress >= 1.0f)
                    break;

                Thread.Sleep(1);
            }
        }

        public void Update()
        {
            // Publishing stops once 1 has been sent; the value sent can be slightly above 1
            // because the thread overshoots.
            if (lastProgress < 1.0f && progress > lastProgress)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtLevelLoading, new LJDtLevelLoading.OPProgress() { NewProgress = progress }));
                lastProgress = progress;
            }

            if (lastProgress >= 1.0f && bLoadOk && !ManualOver)
            {
                bLoadOk = false;
                //关闭ui
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUILevelLoading));

                if (handler != null)
                    handler();
            }
        }

        //资源加载完成
        public void SetProgress(float p)
        {
            // The completion flag is set before the early return, so a late value of 1 still
            // counts even if progress is already past it.
            if (p >= 1.0f)
                bLoadOk = true;

            // Targets below the current progress are ignored, so the bar never moves back.
            if (p < progress)
                return;

            lock (Cymevel.Mercenary2.LJGlobal.MainThreadObject)
            {
                newProgress = p;
                speed = (newProgress - progress) / 0.5f;
            }
        }
    }
}
