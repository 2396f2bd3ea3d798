/*
 * Drives the mail reward popup by handling messages from its panel, refreshing the panel from the
 * shared LJUIDataMail singleton and turning a press of the get button into a receive request. When
 * the panel is shown, it subscribes to the data's update callback and pushes the current data.
 * When the panel is destroyed, it unsubscribes. The get handler reads the selected mail, sets the
 * analytics currency-source labels and sends the receive operation to the data layer when the mail
 * is gainable. It hides the popup whenever the selection is valid.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicMailReward : LJUILogic
    {
        #region 成员变量

        /// <summary>
        /// Typed view of Panel, set in Initial; it stays null if the panel is not a
        /// LJUIPanelMailReward.
        /// </summary>
        LJUIPanelMailReward mailPanel;

        #endregion

        #region 构造函数

        public LJUILogicMailReward(byte id, LJUIPanel panel):base(id, panel)
        {

        }

        #endregion

        #region 私有函数消息处理

        protected override bool Initial()
        {
            if (base.Initial())
            {
                mailPanel = Panel as LJUIPanelMailReward;

                //为UI层的事件添加相应渠道
                Panel.AddMsgHandler(OnPanelMsgHandler);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Panel messages arrive either as a PanelBaseMessage lifecycle value or as a string event
        /// key; only the get-button key is acted on, and other strings are ignored.
        /// </summary>
        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string key = (string)obj;
                if (key.CompareTo(LJUIPanelMailReward.GetBtnClickEvent) == 0)
                {
                    GetBtnClick();
                }
            }
        }

        void GetBtnClick()
        {
            LJUIDataMail data = LJUIDataMail.Instance;
            // selMailIndex is -1 until a mail row is clicked, so without a valid selection this
            // method does nothing, not even hide the popup.
            if (data.selMailIndex >= 0 && data.selMailIndex < data.mailList.Count)
            {
                LJDtPlayerMe.OPMailReceive op = new LJDtPlayerMe.OPMailReceive();
                op.Id = data.mailList[data.selMailIndex].id;

                // Only the analytics currency-change labels are set here: arena mails get arena
                // labels, other mails carrying money get the misc mailbox label, and mails with
                // neither keep whatever labels were set before.
                if (data.mailList[data.selMailIndex].sourceType == MercenarySoldier2.Protocols.LJOptTypeEnum.Arena ||
                    data.mailList[data.selMailIndex].sourceType == MercenarySoldier2.Protocols.LJOptTypeEnum.ArenaDayReward)       // 竞技场缴获
                {
                    UpsightSDK.Instance.lastDiaChangeType = "- " + "arena awards";
                    UpsightSDK.Instance.lastGoldChangeType = "- " + "arena loot";
                }
                else if(data.mailList[data.selMailIndex].mailInfo.Money != null && 
                    data.mailList[data.selMailIndex].mailInfo.Money.Count != 0)                     // 邮箱其他
                {
                    UpsightSDK.Instance.lastDiaChangeType = "- " + "mailbox (misc)";
                    UpsightSDK.Instance.lastGoldChangeType = "- " + "mailbox (misc)";
                }

                // The receive operation is sent whenever IsGainable is true; IsCanReceiveReward
                // only changes the button caption on the panel.
                if (data.mailList[data.selMailIndex].mailInfo.IsGainable)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailReward));
                }
                else
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailReward));
                }
            }
            
        }

        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                // Paired with the removal on PanelDestory; without that removal the singleton's
                // callback would keep calling UpdateInfo on a destroyed panel.
                LJUIDataMail.Instance.UpdataCb += UpdateInfo;
                mailPanel.SetData(LJUIDataMail.Instance);
                // Only one detail view is shown at a time, so opening the reward view closes the
                // info view.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailInfo));
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailReward));
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
            {
                LJUIDataMail.Instance.UpdataCb -= UpdateInfo;
            }
        }

        /// <summary>
        /// Target of the update callback: it redraws the reward panel from the singleton and
        /// ignores the argument.
        /// </summary>
        void UpdateInfo(object obj)
        {
            mailPanel.SetData(LJUIDataMail.Instance);
        }
        #endregion
    }
}
