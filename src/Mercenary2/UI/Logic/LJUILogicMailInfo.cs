/*
 * Shows the detail panel for the mail selected in the shared LJUIDataMail. On show it fills the
 * panel, hides the reward panel, and adds UpdateInfo to UpdataCb, so the mail list logic can
 * redraw this panel in place. On destroy the callback is removed.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.Message;
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicMailInfo : LJUILogic
    {
        private LJUIPanelMailInfo mailPanel;

        public LJUILogicMailInfo(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                mailPanel = (LJUIPanelMailInfo)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                string panelMessage = (string)obj;
                if (panelMessage.CompareTo("CloseBtnClickEvent") == 0)
                {
                    CloseBtnClick();
                }
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                // Registering here lets the mail list logic refresh this panel through UpdataCb
                // instead of reopening it.
                LJUIDataMail.Instance.UpdataCb += UpdateInfo;
                mailPanel.SetData(LJUIDataMail.Instance);
                // Hiding the reward panel keeps at most one of the two detail panels open.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailReward));
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
            {
                LJUIDataMail.Instance.UpdataCb -= UpdateInfo;
            }
        }

        private void CloseBtnClick()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailInfo));
        }

        /// <summary>
        /// Ignores its argument and redraws from the shared mail data, which reflects the current
        /// selection.
        /// </summary>
        private void UpdateInfo(object obj)
        {
            mailPanel.SetData(LJUIDataMail.Instance);
        }
    }
}
