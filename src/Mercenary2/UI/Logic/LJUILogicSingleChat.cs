/*
 * Handles the chat profile panel's messages, using the shared LJUIDataChat singleton as both input
 * (the touched player) and output (chat target, tab, blacklist index). Lifecycle messages other
 * than auto-hide are ignored. Button strings act only while a touched player is set. Blacklist
 * changes go to the player data as operations on LJDataGlobal.IdDtPlayerMe. Every way out closes
 * the panel through a UI hide message.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic of the chat profile (78) of the player touched in chat (LJUIDataChat.touchTargetInfo):
    /// start a private chat with them (the chat switches to its private tab), put them on the
    /// blacklist or take them off it; each closes the profile.
    /// </summary>
    public class LJUILogicSingleChat : LJUILogic
    {
        public LJUILogicSingleChat(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// The message handler is registered only when base initialisation succeeds.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            LJUIDataChat chat = LJUIDataChat.Instance;
            // The return keeps lifecycle messages from reaching the string checks below.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                if ((LJUIDefine.PanelBaseMessage)obj == LJUIDefine.PanelBaseMessage.PanelAutoHide)
                {
                    HidePanel();
                }
                return;
            }
            // With no touched player, every button does nothing and the profile stays open.
            if (!(obj is string) || chat.touchTargetInfo == null)
            {
                return;
            }
            string msg = (string)obj;
            if (msg == LJUIPanelSingleChat.OnStartChatBtnClickEvent)
            {
                // Target and tab are set before the callback runs, so they are already in place
                // when it is called.
                chat.chatTargetInfo = chat.touchTargetInfo;
                chat.changedTab = 2;
                HidePanel();
                if (chat.chatMainPanelChangeTabCallBack != null)
                {
                    chat.chatMainPanelChangeTabCallBack(null);
                }
            }
            else if (msg == LJUIPanelSingleChat.OnToBlackBtnClickEvent)
            {
                // The panel is hidden right after sending, without waiting for the server's
                // answer.
                LJDtPlayerMe.OPAddBlackList op = new LJDtPlayerMe.OPAddBlackList();
                op.CharId = chat.touchTargetInfo.CharId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
                HidePanel();
            }
            else if (msg == LJUIPanelSingleChat.OnRemoveBlackBtnClickEvent)
            {
                // The chat logic drops the row at blackListTouchIndex when the server answers.
                chat.blackListTouchIndex = chat.BlackList.FindIndex(c => c.CharId == chat.touchTargetInfo.CharId);
                // FindIndex gives -1 when the player is not in BlackList; the request is sent
                // either way.
                LJDtPlayerMe.OPRemoveBlackList op = new LJDtPlayerMe.OPRemoveBlackList();
                op.CharId = chat.touchTargetInfo.CharId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
                HidePanel();
            }
        }

        /// <summary>
        /// Hides by sending a UI message for IdUISingleChat, not by the logic's own ID.
        /// </summary>
        private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUISingleChat));
        }
    }
}
