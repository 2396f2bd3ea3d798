/*
 * Handles the close button of the in-game notice panel using the shared state in
 * LJUIDataGameNotice. Initial registers for the panel's messages. A close message quits the
 * application when quitGame is set, as it is for the maintenance notice at login; otherwise it
 * hides the panel. The first hide also marks alreadyStart and sends LeadInEnd to the guide
 * manager. Every hide then checks the first-time activity.
 */
using System;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicGameNotice : LJUILogic
    {
        //界面节点
        LJUIPanelGameNotice thisPanel = null;

        public LJUILogicGameNotice(byte id, LJUIPanelGameNotice panel)
            : base(id, panel)
        {
        }

        //Public:
        #region
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The cast cannot fail because the constructor only accepts an
                // LJUIPanelGameNotice.
                thisPanel = (LJUIPanelGameNotice)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }
        #endregion

        //Private:
        #region
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                if (message.CompareTo(LJUIPanel.CloseBtnClickEvent) == 0)
                {
                    OnCloseBtnClick();
                }
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
        }
        private void OnCloseBtnClick()
        {
            // The early return skips hiding, the guide message and the activity check, because the
            // application is quitting.
            if (LJUIDataGameNotice.Instance.quitGame)
            {
                Application.Quit();
                return;
            }
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIGameNotice);

            //第一次隐藏公告的时候，强制播放剩下的引导剧情
            if(LJUIDataGameNotice.Instance.alreadyStart == false)
            {
                // The flag is set before the message is sent, so later closes never send LeadInEnd
                // again, and the panel's button switches to BackToGame text.
                LJUIDataGameNotice.Instance.alreadyStart = true;
                string label = "0";
                LJUIUtils.Instance.SendMsgToGuideManager(GuideTriggerType.LeadInEnd, label);
            }

            // Runs on every close that does not quit, after the guide message on the first one.
            LJUIUtils.Instance.CheckShowFirstTimeActivity();
        }
        #endregion
    }
}
