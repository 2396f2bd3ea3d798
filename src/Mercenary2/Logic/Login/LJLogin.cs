/*
 * Runs the login screen. Load disposes the UI sound pool, loads the login scene and shows the
 * starter background. When the scene is ready, OnSceneLoaded loads the UI root, queries game info
 * and hides the background. The query reply copies the maintenance notice fields into the
 * login-server UI data, then shows the main login panel unless a game notice is shown instead.
 * Unload disposes the login panels and the sound pool, and Update forwards to the scene.
 */
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Sound;
using UnityEngine;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Logic.Login
{
    public class LJLogin
    {
        protected LJSceneLogin scene;

        public LJLogin()
        { 
            scene = new LJSceneLogin();
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        public void Load()
        {
            LJUISoundPool.Dispose();
            scene.Load(LJSceneGlobal.IdLogin, OnSceneLoaded);
            // GameObject.Find returns null when no object named Starter exists, and the call then
            // throws.
            GameObject.Find("Starter").GetComponent<LJStarter>().ShowBG(true);
        }

        /// <summary>
        /// 回调场景初始化
        /// </summary>
        protected void OnSceneLoaded()
        {
            //加载ui根节点
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIRootLoad());

            //显示ui
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo, OnDataQueried, new LJData.QPAll()));

            GameObject.Find("Starter").GetComponent<LJStarter>().ShowBG(false);
        }

        private void OnDataQueried(LJData data)
        {
            LJDtGameInfo dt = data as LJDtGameInfo;
            // A reply of another data type returns without opening any panel.
            if (dt == null)
                return;

            //检测是否有服务端维护公告需要展示
            LJUIDataLoginServer lds = LJUIDataLoginServer.Instance;
            lds.MaintenanceNoticeState = dt.MaintenanceNoticeState;
            lds.MaintenanceNoticeUrl = dt.MaintenanceNoticeUrl;

            // When a game notice is shown here, the main login panel is not opened by this method.
            if (!LJUIDataGameNotice.Instance.CheckToShowGameNoticeAtLogin())
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUILoginMain);
            }
        }


        /// <summary>
        /// 数据解除
        /// </summary>
        public void Unload()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDispose(LJUIGlobal.LoginPanels));
            LJUISoundPool.Dispose();
        }

        public void Update()
        {
            if (scene != null)
            {
                scene.Update();
            }
        }
    }
}
