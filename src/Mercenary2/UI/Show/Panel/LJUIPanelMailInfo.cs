/*
 * Shows the selected plain mail, reading its title, sender and body from the LJUIDataMail
 * singleton at the index chosen in the mail list. Before display, the first #Price token in the
 * body is replaced with the store's localized price, and then the item container is laid out again
 * so it fits the new text.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelMailInfo : LJUIPanel
    {
        #region 成员变量

        LJUILabel titleLabel;
        LJUILabel fromLabel;
        LJUILabel contentLabel;
        LJUIButton closeBtn;

        private class ParseInfo
        {
            public string Str { get; set; }
            public bool IsURL { get; set; }
        }

        Transform layOutTran;

        #endregion

        #region 构造函数

        public LJUIPanelMailInfo(int id):base(id)
        {

        }

        #endregion

        #region 重载基类的成员函数

        //初始化变量父类的方法
        public override void IntialValues()
        {
            titleLabel = FindWidget<LJUILabel>("LJUILabelMailTitle");
            fromLabel = FindWidget<LJUILabel>("LJUILabel3");
            contentLabel = FindWidget<LJUILabel>("LJUILabel2");
            closeBtn = FindWidget<LJUIButton>("LJUIButtonMailControl");
            closeBtn.AddMsgHandler(OnCloseBtnClick);
            // This container is laid out again in UpdateMail after the body text changes.
            layOutTran = FindChild("LJUIItem1", cachedTransform); 
        }

        void OnCloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        //刷新选中邮件的信息
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data) && data is LJUIDataMail)
            {
                LJUIDataMail mailData = LJUIDataMail.Instance;
                // A selection of -1 or out of range leaves the previous text on screen.
                if (mailData.selMailIndex >= 0 && mailData.selMailIndex < mailData.mailList.Count)
                {
                    UpdateMail(mailData.mailList[mailData.selMailIndex]);
                }
            }
            return false;
        }

        void UpdateMail(MailItem mail)
        {
            if (titleLabel != null)
            {
                titleLabel.SetTextByKeyWord(mail.mailInfo.title);
            }
            if (fromLabel != null)
            {
                fromLabel.SetTextByKeyWord(mail.mailInfo.from);
            }
            if (contentLabel != null)
            {
                string text = mail.mailInfo.content;
                // The token has the form #Price|id#. For "Only #Price|pack1# today", index2 is the
                // closing #, so price is "#Price|pack1#" (13 chars), index3 is 6, and id is
                // Substring(7, 13-2-6), which is "pack1".
                if (text.Contains("#Price"))
                {
                    int index1 = text.IndexOf("#Price");
                    int index2 = text.IndexOf("#", index1 + 1);
                    string price = text.Substring(index1, index2 - index1 + 1);

                    int index3 = price.IndexOf('|');
                    string id = price.Substring(index3 + 1, price.Length - 2 - index3);
                    // Only the first token's id is resolved; Replace swaps every copy of that
                    // exact token, and if no purchasable item has that id the token stays in the
                    // text.
                    foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
                    {
                        if (item.Id == id)
                        {
                            text = text.Replace(price, item.localizedPriceString);
                        }
                    }
                }
                contentLabel.SetText(text);
            }

            // This runs even when contentLabel is missing, so layOutTran must have been found in
            // IntialValues.
            UIUtils.LayoutChild(layOutTran.gameObject);
        }

        //面板的释放
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
            }
            else
            {
                titleLabel = null;
                fromLabel = null;
                contentLabel = null;
                closeBtn = null;
                layOutTran = null;

                base.Destroy();
            }
        }

        #endregion
    }
}
