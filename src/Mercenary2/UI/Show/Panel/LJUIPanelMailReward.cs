/*
 * Shows the selected reward mail with its text, attachment icons and counts, an optional progress
 * bar and the get button. SetData resets the scroll list, and UpdateAcc clears and hides it. A 0.2
 * second timer then calls DelayLayout, which rebuilds everything from the LJUIDataMail singleton
 * at selMailIndex, repositions the sender label and the bottom block, and clears the timers. A
 * press of the get button only raises GetBtnClickEvent; the logic layer decides what to send.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelMailReward : LJUIPanel
    {
        #region 成员变量
        /// <summary>
        /// Event key raised on a button press and matched by the logic layer's panel message
        /// handler.
        /// </summary>
        public const string GetBtnClickEvent = "GetBtnClickEvent";
        LJUILabel fromLabel;
        LJUILabel contentLabel;
        LJUIButton getBtn;
        LJUIScrollist scrollList;
        LJUILabel titleLabel; 

        /// <summary>
        /// The progress widgets sit under mailProgressGO, which is hidden unless the mail carries a
        /// progress value that parses.
        /// </summary>
        LJUIProgressBar mailProgressBar;
        LJUILabel mailProgLabel;
        GameObject mailProgressGO;

        /// <summary>
        /// The top block, and the bottom block that is moved beneath it after layout.
        /// </summary>
        Transform topTran;
        Transform bottomTran;

        #endregion

        #region 构造函数

        public LJUIPanelMailReward(int id):base(id)
        {

        }

        #endregion

        #region 重载基类的成员函数

        //初始化变量父类的方法
        public override void IntialValues()
        {
            fromLabel = FindWidget<LJUILabel>("LJUILabel3");
            contentLabel = FindWidget<LJUILabel>("LJUILabel2");
            getBtn = FindWidget<LJUIButton>("LJUIButtonMailControl");
            scrollList = FindWidget<LJUIScrollist>("LJUIScrollPanelMailInfo");
            titleLabel = FindWidget<LJUILabel>("LJUILabelMailTitle");

            mailProgressBar = FindWidget<LJUIProgressBar>("2LJUIProgressHeroNoGain0");
            mailProgLabel = FindWidget<LJUILabel>("LJUILabelNumber0");
            // Transform.Find returns null when the path is absent, so .gameObject would throw
            // here; the prefab must contain this exact path.
            mailProgressGO = cachedTransform.Find("GameObject/LJUIAward/LJUIScrollPanelMailInfo/" +
                "LJUIScrollPanelMailInfoList/UIMailInfoBg/LJUIBottom/0GameObject").gameObject;

            topTran = FindChild("Top", cachedTransform);
            bottomTran = FindChild("UIMailInfoBg", cachedTransform);

            getBtn.AddMsgHandler(OnGetBtnClick);
        }

        void OnGetBtnClick(object obj)
        {
            SendMessage(GetBtnClickEvent);
        }

        //刷新选中邮件的奖励信息
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data) && data is LJUIDataMail)
            {
                scrollList.ResetPosition();
                LJUIDataMail mailData = LJUIDataMail.Instance;
                // mailList is indexed without a range check, so selMailIndex must already be valid
                // when this panel receives data.
                MailInfo mail = mailData.mailList[mailData.selMailIndex].mailInfo;
                UpdateMailInfo(mail);
            }
            return false;
        }

        //刷新选中邮件的奖励信息
        void UpdateMailInfo(MailInfo mail)
        {
            UpdateAcc(mail);
        }

        void UpdateAcc(MailInfo mail)
        {
            if (mail != null)
            {
                scrollList.ClearItem();
                scrollList.SetVisible(false);
                // Layout waits 0.2 seconds; DelayLayout reads the mail again from the singleton
                // because the timer callback is not given it.
                SetTimer(0.2f, DelayLayout);
            }
        }

        void DelayLayout(object obj)
        {
            LJUIDataMail mailData = LJUIDataMail.Instance;
            MailInfo mail = mailData.mailList[mailData.selMailIndex].mailInfo;
            if (scrollList != null)
            {
                // Money entries become LJUIAward rows and items become LJUIItem rows; the loops
                // below address them by prefix plus index.
                scrollList.CreateItems(mail.Money.Count, "LJUIAward");
                scrollList.CreateItems(mail.Item.Count, "LJUIItem");
            }
            if (titleLabel != null)
            {
                titleLabel.SetTextByKeyWord(mail.title);
            }
            if (fromLabel != null)
            {
                fromLabel.SetTextByKeyWord(mail.from);
            }
            if (contentLabel != null)
            {
                contentLabel.SetText(mail.content);
            }

            // Defaults are a hidden progress block and an enabled button; they change below only
            // when progress data parses.
            mailProgressGO.SetActive(false);
            getBtn.SetEnable(true);
            if (!string.IsNullOrEmpty(mail.MailProgress) && mailProgressBar != null)
            {
                // Only the first comma-separated entry counts, in the form current|target. "3|5"
                // shows 3/5, fills the bar to 0.6 and disables the button, while "5|5" fills the
                // bar and enables the button.
                string[] progs = mail.MailProgress.Split(',');

                if (progs.Length > 0)
                {
                    string[] values = progs[0].Split('|');
                    if (values.Length > 1)
                    {
                        mailProgressGO.SetActive(true);

                        int val1 = int.Parse(values[0]);
                        int val2 = int.Parse(values[1]);
                        mailProgLabel.SetText(string.Format("{0}/{1}", val1, val2));
                        mailProgressBar.SetValue((float)val1 / (float)val2);

                        if (val1 < val2)
                        {
                            getBtn.SetEnable(false);
                        }
                        else
                        {
                            getBtn.SetEnable(true);
                        }
                    }
                }
            }

            for (int i = 0; i < mail.Money.Count; i++)
            {
                object icon = mail.Money[i].icon;
                int num = mail.Money[i].Number;
                LJUIImage awardIcon = scrollList.FindWidget<LJUIImage>("LJUIAward" + i, "LJUIImageAward");
                LJUILabel awardNumber = scrollList.FindWidget<LJUILabel>("LJUIAward" + i, "LJUILabelAward");
                awardNumber.SetText("x" + num);
                // String icons are sprite names, except VipExp drops, which show a localized
                // VipExp label and no icon; other icons are cast to int and set by id.
                if (icon is string)
                {
                    awardIcon.SetVisible(true);
                    if (mail.Money[i].DropType == LJDropDownEnum.VipExp)
                    {
                        awardNumber.SetText(LJUIUtils.Instance.GetString("VipExp") + "x" + num);
                        awardIcon.SetVisible(false);
                    }
                    else
                    {
                        awardIcon.SetSpriteByName((string)icon);
                    }
                }
                else
                {
                    awardIcon.SetIcon((int)icon);
                }
            }
            for (int i = 0; i < mail.Item.Count; i++)
            {
                object icon = mail.Item[i].icon;
                int num = mail.Item[i].Number;
                LJUIImage awardIcon = scrollList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageAwardIcon");
                LJUILabel awardNumber = scrollList.FindWidget<LJUILabel>("LJUIItem" + i, "LJUILabelAwardNumber");
                LJUIImage awardBgImage = scrollList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageSide");
                LJUIImage awardChipImage = scrollList.FindWidget<LJUIImage>("LJUIItem" + i, "LJUIImageChipIcon1");
                awardNumber.SetText("x" + num);
                if (icon is string)
                {
                    awardIcon.SetSpriteByName((string)icon);
                }
                else
                {
                    awardIcon.SetIcon((int)icon);
                    // Fragment items get the chip overlay; it is only toggled for int icons, so
                    // rows with string icons keep the chip's prefab state.
                    if (mail.Item[i].ItemType == LJItemTypeEnum.HeroFrag || mail.Item[i].ItemType == LJItemTypeEnum.Frag)
                    {
                        awardChipImage.SetVisible(true);
                    }
                    else
                    {
                        awardChipImage.SetVisible(false );
                    }
                }
                // The frame sprite is chosen from the item type and quality.
                awardBgImage.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality(mail.Item[i].ItemType, mail.Item[i].Quality));
            }
            scrollList.SetVisible(true);

            UIUtils.LayoutChild(FindChild("LJUIBottom", cachedTransform).gameObject);

            if (topTran != null && bottomTran != null)
            {
                // The sender label is placed 20 units below the bottom edge of the content label,
                // so a long body pushes it down.
                fromLabel.cachedTransform.localPosition = new Vector2(fromLabel.cachedTransform.localPosition.x,
                    contentLabel.cachedTransform.localPosition.y - contentLabel.GetSize().y - 20);

                Vector2 topSize = NGUIMath.CalculateRelativeWidgetBounds(topTran).size;
                // The bottom block goes 80 units below the top block's bounds, so with the top at
                // y 300 and a height of 150 it moves to y 70.
                float moveDis = topTran.localPosition.y - topSize.y - 80;
                bottomTran.localPosition = new Vector2(bottomTran.localPosition.x, moveDis);
            }
            
            // The Get caption appears only when the mail is both gainable and currently
            // receivable; otherwise the button shows the EnterOk caption.
            if (mail.IsGainable)
            {
                if (mail.IsCanReceiveReward)
                {
                    getBtn.SetText(LJUIUtils.Instance.GetString("Get"));
                }
                else
                {
                    getBtn.SetText(LJUIUtils.Instance.GetString("EnterOk"));
                }
            }
            else
            {
                getBtn.SetText(LJUIUtils.Instance.GetString("EnterOk"));
            }
            // Clears the panel's timers, including the one that scheduled this call.
            ClearAllTimer();
        }

        //面板的释放
        public override void Destroy()
        {
            // Teardown is deferred through delayDestroy until the scale animation finishes.
            if (!isScaleDone)
            {
                delayDestroy = true;
            }
            else
            {
                fromLabel = null;
                contentLabel = null;
                getBtn = null;
                scrollList = null;
                titleLabel = null;
                mailProgressBar = null;
                mailProgLabel = null;
                mailProgressGO = null;

                base.Destroy();
            }
        }
        #endregion
    }
}
