/*
 * Handles the server's kick-by-manager notice. It hides the guide, dialog and game-notice panels
 * and sends a UI disable message with both flags false. It then opens a dialog showing the
 * server's Message text, whose only button calls ReLogin.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResKickByManager : LJKickByManagerProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJKickByManagerCmd; }
        }

        public void ProcessMessage()
        {
            string isok=LJUIUtils.Instance.GetString("Yes");
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIGuide));
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIDialog));
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIGameNotice));
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false,false));//去掉遮罩
            // Message is an inherited protocol field. The OK button is labelled with the localized
            // "Yes" text, and pressing it starts a relogin through LJGame.
            LJUIUtils.Instance.ShowUIDialog(Message, isok, "", DialogStyle.OK, (o) => LJGame.Instance.ReLogin(), false);
        }
        #endregion
        private static LJUIData.UICallBack xp;
    }
}
