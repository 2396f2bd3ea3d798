/*
 * Shows the mailbox list, with one row per entry in the shared LJUIDataMail list and each row
 * showing title, sender, time, an attachment box and an opened or unread look. Clicking a row
 * stores its index both in this panel and in the singleton's selMailIndex, then raises
 * MailClickEvent for the logic layer. The logic layer can read the selection back through GetData.
 * closeRedNotice later switches that selected row to the opened look. SetData needs the widgets
 * found in IntialValues, so it must run after it.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelMail : LJUIPanel
    {
        #region 成员变量

        /// <summary>
        /// String event key passed to SendMessage when a row is clicked; listeners compare the
        /// received string against this constant.
        /// </summary>
        public const string MailClickEvent = "MailClickEvent";

        LJUIScrollist mailList;
        LJUIButton closeBtn;
        LJUILabel labelNoMail;

        /// <summary>
        /// -1 means no row has been clicked yet; otherwise it holds the row index, which equals the
        /// mail's index in data.mailList.
        /// </summary>
        int selMailIndex = -1;

        #endregion

        #region 构造函数

        public LJUIPanelMail(int id):base(id)
        {

        }

        #endregion

        #region 重载基类的成员函数

        //初始化变量父类的方法
        public override void IntialValues()
        {
            mailList = FindWidget<LJUIScrollist>("LJUIScrollListMail");
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");
            labelNoMail = FindWidget<LJUILabel>("LJUILabelNoMail");
            closeBtn.AddMsgHandler(OnCloseBtnClick);
            // The list starts empty; rows are only created by UpdateMailList.
            mailList.ClearItem();
        }

        private void OnCloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        private void OnMailClick(object obj)
        {
            // userData carries the row index as text, written in UpdateMailList, so the fourth row
            // yields "3".
            selMailIndex = int.Parse(((LJUIButton)obj).userData);
            LJUIDataMail data = LJUIDataMail.Instance;
            data.selMailIndex = selMailIndex;
            
            SendMessage(MailClickEvent);
        }

        //刷新邮件列表
        private void UpdateMailList(LJUIDataMail data)
        {
            if (mailList != null && data != null)
            {
                mailList.ClearItem();
                if (data.mailList.Count == 0)
                {
                    labelNoMail.SetVisible(true);
                }
                // The lookups below address rows as LJUIItem plus an index counted in list order,
                // matching the prefix passed here.
                bool haveData = mailList.CreateItems(data.mailList.Count, "LJUIItem");
                if (haveData)
                {
                    int i = 0;
                    foreach (MailItem mail in data.mailList)
                    {
                        string title = (mail.title);
                        string from = (mail.from);
                        string time = (mail.time);
                        bool isReaded = mail.isReaded;
                        bool isCanOpen = mail.isCanOpen;

                        LJUILabel mailTitle = mailList.FindWidget<LJUILabel>("LJUIItem" + i, "LJUILabelMailTitle");
                        LJUILabel mailFrom = mailList.FindWidget<LJUILabel>("LJUIItem" + i, "LJUILabelMailPlayer");
                        LJUILabel mailTime = mailList.FindWidget<LJUILabel>("LJUIItem" + i, "LJUILabelMailTime");
                        LJUIButton mailButton = mailList.FindWidget<LJUIButton>("LJUIItem" + i, "LJUIButtonMailMessage");
                        LJUIImage mailOpen = mailList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageMailOpen");
                        LJUIImage mailClose = mailList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageMailClose");
                        LJUIImage noticeImage = mailList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageNotice");
                        LJUIImage boxImage = mailList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageMailBox");

                        // The box icon marks mails with attachments, meaning at least one item or
                        // one money entry.
                        if ((mail.mailInfo.Item != null && mail.mailInfo.Item.Count != 0) || (mail.mailInfo.Money.Count != 0))
                        {
                            boxImage.SetVisible(true);
                        }

                        // Every row's button shares one handler; the index stored in userData
                        // tells which mail was clicked.
                        mailButton.AddMsgHandler(OnMailClick);
                        mailButton.userData = i.ToString();
                        mailTitle.SetTextByKeyWord(title);
                        mailFrom.SetTextByKeyWord(from);
                        mailTime.SetTextByKeyWord(time);

                        // The open look is used for an Info mail once read, or for a Reward mail
                        // that is read and can no longer be opened. Anything else, such as a read
                        // Reward mail whose isCanOpen is still true, shows the closed envelope and
                        // the notice mark.
                        if (mail.template == MailTemplate.Info && isReaded || 
                            (mail.template == MailTemplate.Reward && isReaded && !isCanOpen))
                        {
                            mailOpen.SetVisible(true);
                            mailClose.SetVisible(false);
                            noticeImage.SetVisible(false);
                        }
                        else
                        {
                            mailOpen.SetVisible(false);
                            mailClose.SetVisible(true);
                            noticeImage.SetVisible(true);
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Only LJUIDataMail rebuilds the list; any other data type, or a refusal by the base
        /// class, returns false.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data) && data is LJUIDataMail)
            {
                UpdateMailList(data as LJUIDataMail);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hands back the singleton with selMailIndex overwritten by this panel's last clicked row,
        /// or -1 if none was clicked; any other requested type yields null.
        /// </summary>
        public override object GetData(System.Type type)
        {
            if (type.Equals(typeof(LJUIDataMail)))
            {
                LJUIDataMail mailData = LJUIDataMail.Instance;
                mailData.selMailIndex = selMailIndex;
                return (object)mailData;
            }

            return null;
        }

        //面板的释放
        public override void Destroy()
        {
            // While the scale animation is unfinished, teardown is only flagged through
            // delayDestroy; widget references are dropped only once scaling is done.
            if (!isScaleDone)
            {
                delayDestroy = true;
            }
            else
            {
                mailList = null;
                closeBtn = null;
                labelNoMail = null;

                base.Destroy();
            }

        }

        #endregion

        /// <summary>
        /// Switches the row at selMailIndex to the opened look; each lookup is null-checked, so a
        /// widget that isn't found is left alone.
        /// </summary>
        public void closeRedNotice()
        {
            LJUIImage mailOpen = mailList.FindWidget<LJUIImage>("LJUIItem" +  selMailIndex, "LJUIImageMailOpen");
            LJUIImage mailClose = mailList.FindWidget<LJUIImage>("LJUIItem" +  selMailIndex, "LJUIImageMailClose");
            LJUIImage noticeImage = mailList.FindWidget<LJUIImage>("LJUIItem" +  selMailIndex, "LJUIImageNotice");

            if (mailOpen != null)
            {
                mailOpen.SetVisible(true);
            }
            if (mailClose != null)
            {
                mailClose.SetVisible(false);
            }
            if (noticeImage != null)
            {
                noticeImage.SetVisible(false);
            }
        }
    }
}
