/*
 * Drives the mail list panel. On start it queries seven configuration tables and subscribes to
 * player-data changes. Whenever the panel is shown, it asks for the player's mails. UpdateMail
 * turns each unexpired LJDtMail into a MailItem, picks the Info or Reward template, and builds the
 * display text from the mail's source type, tab id and comma- or pipe-separated content. It then
 * sorts the list newest first and hands the shared LJUIDataMail singleton to the panel. Clicking a
 * mail marks it read, opens or refreshes the matching detail panel, and rebuilds the list from the
 * cached player data.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicMail : LJUILogic
    {
        private LJUIPanelMail mailPanel;
        /// <summary>
        /// Config tables are filled asynchronously by OnDataQueried, and each one stays null until
        /// its query is answered.
        /// </summary>
        private LJDtGameMasterCfg gameCfg;
        private LJDtPItemCfg itemCfg;
        private LJDtHeroCfg heroCfg;
        private LJDtEquipCfg equipCfg;
        private LJDtMapCfg mapCfg;
        /// <summary>
        /// Holds the last player data that UpdateMail received, so OnMailClick can rebuild the list
        /// without sending a new query.
        /// </summary>
        LJDtPlayerMe pdt;

        /// <summary>
        /// Row 0 of the alliance master config. Its mail tab ids choose the special content formats
        /// used in UpdateMail.
        /// </summary>
        private LJDtAllianceMasterTab allianceMasterTab = null;
        private LJDtMailCfg mailCfg = null;

        public LJUILogicMail(byte id, LJUIPanel panel) : base(id, panel)
        {
        }

        /// <summary>
        /// Default sender name, taken from row 0 of the game master table and used when a mail has
        /// no sender character name. It stays empty until every config table has arrived.
        /// </summary>
        private string cfgFromName = string.Empty;

        /// <summary>
        /// Recipient name shown on every mail. It is set together with cfgFromName.
        /// </summary>
        private string cfgToName = string.Empty;

        /// <summary>
        /// Every config query answers through OnDataQueried, and the answers may come in any order.
        /// The player-data change handler registered here is removed again when the panel is
        /// destroyed.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                // The cast assumes the framework paired this logic with a LJUIPanelMail; any other
                // panel type throws InvalidCastException here.
                mailPanel = (LJUIPanelMail)Panel;
                Panel.AddMsgHandler(OnPanelMsgHandler);
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgGameMaster,
                    OnDataQueried,
                    new LJDtGameMasterCfg.QPAll()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem,
                    OnDataQueried,
                    new LJDtPItemCfg.QPAll()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment,
                   OnDataQueried,
                   new LJDtEquipCfg.QPAll()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero,
                    OnDataQueried,
                    new LJDtHeroCfg.QPAll()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMap,
                    OnDataQueried,
                    new LJDtMapCfg.QPAll()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMail,
                    OnDataQueried,
                    new LJDtMailCfg.QPAll()));
                
                // Registers for changes to the player data so that added or deleted mails refresh
                // the list. The matching LJMsgDtDelChangeHandler is sent on PanelDestory.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));

                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceMaster,
                    OnDataQueried,
                    new LJDtAllianceMasterCfg.QPAll()));

                return true;
            }
            return false;
        }

        /// <summary>
        /// A panel message is either a PanelBaseMessage lifecycle value or a string event name.
        /// Other object types and unknown strings are ignored.
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                // The boxed enum is unboxed as int before being cast back to the enum. This relies
                // on the enum's underlying type being int.
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
            else if (obj is string)
            {
                string panelMessage = (string)obj;
                if (panelMessage.CompareTo("CloseBtnClickEvent") == 0)
                {
                    OnCloseBtnClick();
                }
                else if (panelMessage.CompareTo("MailClickEvent") == 0)
                {
                    OnMailClick();
                }
            }
        }

        /// <summary>
        /// Each call stores whichever config arrived. The type tests are independent, so one call
        /// fills only the field matching its type.
        /// </summary>
        private void OnDataQueried(LJData data)
        {
            if (data is LJDtGameMasterCfg)
            {
                gameCfg = data as LJDtGameMasterCfg;
            }
            if (data is LJDtPItemCfg)
            {
                itemCfg = data as LJDtPItemCfg;
            }
            if (data is LJDtEquipCfg)
            {
                equipCfg = data as LJDtEquipCfg;
            }
            if (data is LJDtHeroCfg)
            {
                heroCfg = data as LJDtHeroCfg;
            }
            if (data is LJDtMapCfg)
            {
                mapCfg = data as LJDtMapCfg;
            }
            if (data is LJDtMailCfg)
            {
                mailCfg = data as LJDtMailCfg;
            }
            if (data is LJDtAllianceMasterCfg)
            {
                LJDtAllianceMasterCfg config = data as LJDtAllianceMasterCfg;
                // Only row 0 of the alliance master config is kept. If that row is missing, the
                // field stays null and the gate below never opens.
                allianceMasterTab = config.GetTab(0) as LJDtAllianceMasterTab;
            }

            // The sender and receiver names are read only after the last of the seven tables has
            // arrived, whatever order they came in.
            if(gameCfg == null
                ||itemCfg == null
                ||equipCfg == null
                ||heroCfg ==null
                ||mapCfg == null
                || mailCfg == null
                || allianceMasterTab == null)
            {
                return;
            }
            // If row 0 is missing, both names stay empty.
            LJDtGameMasterTab tab = gameCfg.GetTab(0) as LJDtGameMasterTab;
            if (tab != null)
            {
                cfgFromName = tab.From;
                cfgToName = tab.Receiver;
            }
        }

        /// <summary>
        /// Showing the panel queries fresh mail data. Hiding it also hides the info and reward
        /// detail panels, so they close together with the list. Destroying it drops the change
        /// handler registered in Initial.
        /// </summary>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                UpdateMailList();
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailInfo));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMailReward));
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            }
        }

        private void OnCloseBtnClick()
        {
            // Only asks the UI layer to hide the list. The detail panels are then closed by the
            // PanelHide branch above.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIMail));
        }
        private void OnMailClick()
        {
            // Acts on the shared selMailIndex, which must point inside mailList. An out-of-range
            // index, including the negative one, does nothing.
            if (LJUIDataMail.Instance.selMailIndex>= 0 && LJUIDataMail.Instance.selMailIndex < LJUIDataMail.Instance.mailList.Count)
            {
                MailItem item = LJUIDataMail.Instance.mailList[LJUIDataMail.Instance.selMailIndex];
                // Only unread mails send an OPMailRead operation, so clicking an already-read mail
                // sends nothing to the data layer.
                if (!item.isReaded)
                {
                    LJDtPlayerMe.OPMailRead op = new LJDtPlayerMe.OPMailRead();
                    op.Id = item.id;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data,
                        new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));
                }
				// Detail panels are opened non-modal and are not closed automatically.
				LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg ();
				arg.IsModel = false;
				arg.IsCloseAuto = false;
                // Info mails go to the info panel and all other mails go to the reward panel. If
                // the target panel is already shown and a callback is registered in UpdataCb, the
                // callback is invoked instead of reopening. The open panel then redraws for the
                // new selection.
                if (item.template == MailTemplate.Info)
                {
                    if (LJUIManager.IsPanelShow(LJUIGlobal.IdUIMailInfo) && LJUIDataMail.Instance.UpdataCb != null)
                    {
                        LJUIDataMail.Instance.UpdataCb(null);
                    }
                    else
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIMailInfo,arg));
                    }
                }
                else
                {
                    if (LJUIManager.IsPanelShow(LJUIGlobal.IdUIMailReward) && LJUIDataMail.Instance.UpdataCb != null)
                    {
                        LJUIDataMail.Instance.UpdataCb(null);
                    }
                    else
                    {

                        LJGame.Instance.SendMessage(this, MsgTarget.UI,
                            new LJMsgUIShow(LJUIGlobal.IdUIMailReward,arg));
                    }
                }



                // Rebuilds the list from the player data last received. This is skipped until the
                // first mail query has answered.
                if (pdt != null)
                {
                    UpdateMail(pdt);
                }
                // Opening a reward mail clears the panel's red notice, whether or not the mail was
                // already read.
                if (item.template == MailTemplate.Reward)
                {
                    this.mailPanel.closeRedNotice();
                }
            }
        }

        /// <summary>
        /// The query is asynchronous. Its answer arrives in UpdateMail, built from the QPMail
        /// parameter.
        /// </summary>
        private void UpdateMailList()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, 
                new DataQueryHandler(UpdateMail), 
                new LJDtPlayerMe.QPMail()));
        }

		/// <summary>
		/// Negating the comparison sorts newest first. For mails created at 10:00 and 12:00,
		/// CompareTo gives -1, which negates to 1, so the 12:00 mail comes first.
		/// </summary>
		int CompareMail(MailItem mail1, MailItem mail2) {
			return -mail1.createTime.CompareTo(mail2.createTime);
		}

        /// <summary>
        /// Accepts any LJData and returns early for anything that is not LJDtPlayerMe. The shared
        /// list is cleared and rebuilt on every call, so repeated calls never duplicate entries.
        /// </summary>
        private void UpdateMail(LJData data)
        {
            pdt = data as LJDtPlayerMe;

            if (pdt == null)
                return;

            List<LJDtMail> allmails = pdt.Mails;

            LJUIDataMail uidata = LJUIDataMail.Instance;
            uidata.mailList.Clear();
            foreach (var mail in allmails)
            {
                //判断邮件是否过期
                if (mail.EndTime.HasValue)
                {
                    //过期
                    TimeSpan span = mail.EndTime.Value - LJTime.ServerTime;
                    // Drops a mail whose EndTime lies before server time. A mail ending exactly
                    // now gives a zero span and is still shown. Mails without an EndTime are
                    // always kept.
                    if (span < TimeSpan.Zero)
                    {
                        continue;
                    }
                }

                MailItem item = new MailItem();
                item.title = mail.Title;
                item.id = mail.Id;
                item.TabId = mail.TabId;
                item.isReaded = mail.IsReaded;
                item.isCanOpen = mail.IsCanOpen;
                item.type = mail.Type;

                item.mailInfo = new MailInfo();
                item.mailInfo.title = mail.Title;
                // Content is first treated as a localization key. The branches below may overwrite
                // it, and a later matching branch replaces the text an earlier one produced.
                item.mailInfo.content = LJUIUtils.Instance.GetString(mail.Content);

                //成立联盟奖励邮件 需求金额替换
                if (mail.TabId == allianceMasterTab.CreateAllianceMailId)
                {
                    // For the alliance-creation mail, the needed contribution is passed twice as
                    // the format arguments.
                    item.mailInfo.content = LJUIUtils.Instance.GetString(mail.Content,
                        new string[] { allianceMasterTab.ContributionNeed
                 , allianceMasterTab.ContributionNeed });
                }
                // The impeach mail's raw content must hold exactly two comma-separated values. For
                // example, "A,B" gives s1 = "A" and s2 = "B". Any other count passes empty strings
                // into the mail tab's description, which replaces the content set just above.
                if (mail.TabId == allianceMasterTab.ImpeachMailId)
                {
                    string allInfo = mail.Content;
                    string s1 = string.Empty;
                    string s2 = string.Empty;
                    string[] infos = allInfo.Split(',');
                    if (infos.Length == 2)
                    {
                        s1 = infos[0];
                        s2 = infos[1];
                    }

                    item.mailInfo.content = LJUIUtils.Instance.GetString(mail.Content);

                    LJDtMailTab tab = mailCfg.GetTab(item.TabId) as LJDtMailTab;
                    item.mailInfo.content = string.Format(
                        LJUIUtils.Instance.GetString(tab.Desc),s1,s2);
                }
                
                if (mail.SourceType == LJOptTypeEnum.ResourcePoint)
                {
                    // Resource-point mails localize Content with one or two comma-separated values
                    // from Content2. Three or more values leave the text produced so far.
                    string[] args = mail.Content2.Split(',');
                    if(args != null)
                    {
                        if(args.Length==1)
                        {
                            item.mailInfo.content = LJUIUtils.Instance.GetString(mail.Content,
                                new string[] { args[0] });
                        }
                        else if(args.Length==2)
                        {
                            item.mailInfo.content = LJUIUtils.Instance.GetString(mail.Content,
                                new string[] { args[0], args[1] });
                        }
                    }
                }

                // The receiver always comes from config. The reward flag mirrors IsCanOpen.
                item.mailInfo.to = cfgToName;
                item.mailInfo.MailProgress = mail.MailProgress;
                item.mailInfo.IsCanReceiveReward = mail.IsCanOpen;
                item.sourceType = mail.SourceType;
                item.mailInfo.SourceType = mail.SourceType;

                // When the mail has no sender character name, the sender falls back to the
                // configured name.
                if (!string.IsNullOrEmpty(mail.SenderCharName))
                {
                    item.from = mail.SenderCharName;
                    item.mailInfo.from = mail.SenderCharName;
                }
                else
                {
                    item.from = cfgFromName;
                    item.mailInfo.from = cfgFromName;
                }

                // A mail with at least one attachment becomes a Reward mail and has each
                // attachment listed through AppendOneDropItem. Chapter-pass mails are excluded,
                // because the next branch builds their rewards from the content text instead.
                if (item.mailInfo.SourceType != LJOptTypeEnum.AllianceChapterPass
                    && mail.AttachmentDesc != null
                    && mail.AttachmentDesc.Count != 0)//有附件
                {
                    item.template = MailTemplate.Reward;
                    FillDropItem(mail.AttachmentDesc, item.mailInfo);
                    item.mailInfo.IsGainable = mail.IsGainable;
                }
                else
                {
                    item.template = MailTemplate.Info;
                }

                // Chapter-pass content must have exactly seven comma-separated fields: chapter,
                // sender name, alliance name, gold, miter, melee and naval. Any other count leaves
                // the content empty. For example, "3,A,B,100,20,0,5" gives one alliance-coin
                // reward of 100+20+5 = 125, because melee is not added to it.
                if (item.mailInfo.SourceType == LJOptTypeEnum.AllianceChapterPass)
                {
                    item.template = MailTemplate.Reward;
                    item.mailInfo.IsGainable = true;
                    string allInfo = mail.Content;
                    string content = string.Empty;
                    string[] infos = allInfo.Split(',');
                    if (infos.Length == 7)//解析内容
                    {
                        // Any exception inside this block is swallowed, such as a non-numeric
                        // field, a missing map row or a description with too few parts. The
                        // content then stays empty, although the coin reward may already have been
                        // appended.
                        try
                        {
                            int chapter = int.Parse(infos[0]);
                            string fromCharName = infos[1];
                            string allianceName = infos[2];
                            int gold = int.Parse(infos[3]);
                            int miter = int.Parse(infos[4]);
                            int melee = int.Parse(infos[5]);
                            int naval = int.Parse(infos[6]);

                            //联盟金币
                            AccItem allianceCoin = new AccItem();
                            allianceCoin.ItemType = (int)LJDropDownEnum.AllianceCoin;
                            allianceCoin.ItemCount = gold + miter + naval;
                            AppendOneDropItem(allianceCoin, item.mailInfo);

                            int mailTabId = mail.TabId;
                            LJDtMailTab mailtab = mailCfg.GetTab(mailTabId) as LJDtMailTab;
                            LJDtMapTab maptab = mapCfg.GetTab(chapter) as LJDtMapTab;
                            if (mailtab != null)
                            {
                                string infostr = string.Empty;
                                // The localized description is split on commas into pieces. The
                                // first is the base sentence, and the next three are the miter,
                                // melee and naval lines.
                                string[] desc = LJUIUtils.Instance.GetString(mailtab.Desc).Split(',');
                                infostr += string.Format(desc[0],
                                    pdt.AllianceName,
                                    LJUIUtils.Instance.GetString(maptab.MapName),
                                    fromCharName, allianceName, gold);
                                // The miter and naval lines appear only for positive values. The
                                // melee line appears for any non-zero value.
                                if (miter > 0)
                                {
                                    infostr += string.Format(desc[1], miter);
                                }
                                if (melee != 0)
                                {
                                    infostr += string.Format(desc[2], melee);
                                }
                                if (naval > 0)
                                {
                                    infostr += string.Format(desc[3], naval);
                                }
                                content = infostr;
                            }

                        }
                        catch (System.Exception e)
                        { 

                        }
                    }

                    item.mailInfo.content = content;
                }
                else if (item.mailInfo.SourceType == LJOptTypeEnum.Alliance 
                    || item.mailInfo.SourceType == LJOptTypeEnum.AllianceAutoGood)
                {
                    // Alliance and auto-good mails expect a character name and then an item id.
                    // The id is looked up first among items and then among equipment, and an
                    // unknown id gives an empty item name. With fewer than two fields, the content
                    // built earlier is kept.
                    item.template = MailTemplate.Reward;

                    string allInfo = mail.Content;
                    string[] infos = allInfo.Split(',');
                    if (infos.Length >= 2)//解析内容
                    {
                        string cahrName = infos[0];
                        string itemName = string.Empty;
                        int itemId = int.Parse(infos[1]);
                        LJDtPItemTab itemtab = LJUIUtils.Instance.GetItemTab(itemId);
                        LJDtEquipTab equiptab = LJUIUtils.Instance.GetEquipTab(itemId);
                        if(itemtab != null)
                        {
                            itemName = itemtab.Name;
                        }
                        else if(equiptab != null)
                        {
                            itemName = equiptab.Name;
                        }
                        LJDtMailTab mailtab = mailCfg.GetTab(item.TabId) as LJDtMailTab;
                        item.mailInfo.content = string.Format(
                            LJUIUtils.Instance.GetString(mailtab.Desc),
                            cahrName, LJUIUtils.Instance.GetString(itemName));
                    }
                }
                else if(item.mailInfo.SourceType == LJOptTypeEnum.AllianceWorld)
                {
                    // AllianceWorld mails start as Info. The matching alliance master mail id then
                    // picks both the format and the final template.
                    item.template = MailTemplate.Info;

                    string info = mail.Content;
                    LJDtMailTab mailtab = mailCfg.GetTab(item.TabId) as LJDtMailTab;
                    if (mail.TabId == allianceMasterTab.MatchMailId)
                    {
                        item.mailInfo.content = string.Format(
                       LJUIUtils.Instance.GetString(mailtab.Desc), info);
                    }
                    else if(mail.TabId == allianceMasterTab.FightMailId)
                    {
                        // Fight content is pipe-separated. Field 0 fills the base text. Fields 1
                        // and 2 use the description key with suffix "4" and keep the mail as
                        // Reward unless field 1 is "0". Fields 3-4, 5-6 and 7-8 add the "1", "2"
                        // and "3" keys, and a period ends the text.
                        string content = LJUIUtils.Instance.GetString(mailtab.Desc);
                        item.template = MailTemplate.Reward;
                        string[] infos = info.Split('|');
                        if(infos.Length >= 1)
                        {
                            content = string.Format(content,infos[0]);
                        }
                        if(infos.Length >= 3)
                        {
                            if (!infos[1].Equals("0"))
                            {
                                content += string.Format(
                                     LJUIUtils.Instance.GetString(mailtab.Desc + "4"),
                                     infos[1], infos[2]);
                            }
                            else
                            {
                                item.template = MailTemplate.Info;
                            }
                        }
                        // The comma after the reward part is added only while the mail is still
                        // Reward. That means field 1 was non-zero, or there were fewer than three
                        // fields. For example, "X|0|0|a|b" becomes Info with no comma before the
                        // "1" line.
                        if (item.template == MailTemplate.Reward)
                        {
                            content += ",";
                        }
                        if(infos.Length >=5)
                        {
                            content += string.Format(
                                LJUIUtils.Instance.GetString(mailtab.Desc+"1"),
                                infos[3],infos[4]);
                        }
                        if(infos.Length >=7)
                        {
                            content += "," + string.Format(
                                LJUIUtils.Instance.GetString(mailtab.Desc+"2")
                                , infos[5], infos[6]);
                        }
                        if (infos.Length >= 9)
                        {
                            content += "," + string.Format(
                                LJUIUtils.Instance.GetString(mailtab.Desc + "3")
                                , infos[7], infos[8]);
                        }
                        content += ".";
                        item.mailInfo.content = content;
                    }
                    else if(mail.TabId == allianceMasterTab.WinMailId
                        || mail.TabId == allianceMasterTab.LoseMailId)
                    {
                        // Win and lose mails need exactly four pipe fields, and a fourth field of
                        // "0" turns the mail into Info. With any other count, the localized raw
                        // content stays and the template stays Reward.
                        item.template = MailTemplate.Reward;

                        string content = LJUIUtils.Instance.GetString(mailtab.Desc);
                        string[] infos = info.Split('|');
                        if(infos.Length == 4)
                        {
                            content = string.Format(content, infos[0],
                                infos[1], infos[2], infos[3]);
                            item.mailInfo.content = content;
                            if(infos[3].Equals("0"))
                            {
                                item.template = MailTemplate.Info;
                            }
                        }

                    }
                    else if(mail.TabId == allianceMasterTab.DonateItemMailId)
                    {
                        // Donate mails need exactly three pipe fields. The first and third fields
                        // are localization keys, and the second is inserted as given.
                        string content = LJUIUtils.Instance.GetString(mailtab.Desc);
                        item.template = MailTemplate.Reward;

                        string[] infos = info.Split('|');
                        if(infos.Length == 3)
                        {
                            content = string.Format(content,
                                LJUIUtils.Instance.GetString(infos[0]),
                                infos[1], LJUIUtils.Instance.GetString(infos[2]));
                            item.mailInfo.content = content;
                        }
                    }
                    else
                    {
                        // Other AllianceWorld tabs show their description passed through
                        // string.Format with no arguments.
                        item.mailInfo.content = string.Format(
                            LJUIUtils.Instance.GetString(mailtab.Desc));
                    }
                }

                // The date string puts year, month and day in that order, with no zero padding on
                // month or day.
                item.time = string.Format("{0}-{1}-{2}", mail.CreateTime.Year, mail.CreateTime.Month, mail.CreateTime.Day);
                item.createTime = mail.CreateTime;
                uidata.mailList.Add(item);
            }
            // Sorting happens after all items are added, so the selected index refers to positions
            // in the sorted list.
            uidata.mailList.Sort(CompareMail);
            mailPanel.SetData(LJUIDataMail.Instance);
            
        }

        //组装奖励列表
        private void AppendOneDropItem(AccItem item,MailInfo mail)
        {
            // Currency-like drop types go into Money with an icon chosen by type. Everything else
            // goes into Item and is looked up by id, first among items, then equipment, then
            // heroes.
            LJDropDownEnum itemType = (LJDropDownEnum)item.ItemType;
            ItemInfo info = new ItemInfo();
            info.IsFrag = false;
            info.DropType = itemType;
            if (itemType == LJDropDownEnum.Diamond
                || itemType == LJDropDownEnum.DragonCoin
                || itemType == LJDropDownEnum.Gold
                || itemType == LJDropDownEnum.RacePoint
                || itemType == LJDropDownEnum.XDL
                || itemType == LJDropDownEnum.CharExp
                || itemType == LJDropDownEnum.VipExp
                || itemType == LJDropDownEnum.Diamond2
                || itemType == LJDropDownEnum.AllianceCoin
                || itemType == LJDropDownEnum.MysticCastleCoin
                || itemType == LJDropDownEnum.RecourceCoin
                || itemType == LJDropDownEnum.Honour)
            {
                info.icon = LJUIUtils.Instance.GetMoneyIconByType(itemType);
                info.Number = item.ItemCount;
                mail.Money.Add(info);
            }
            else
            {
                int itemId = item.ItemId;
                int icon = -1;
                string name = string.Empty;
                // All three tables are queried even when an earlier one matches. Only the first
                // non-null result is used below.
                LJDtPItemTab tab = itemCfg.GetTab(itemId) as LJDtPItemTab;
                LJDtEquipTab equiptab = equipCfg.GetTab(itemId)as LJDtEquipTab;

                LJDtHeroTab heroTab = heroCfg.GetTab(itemId) as LJDtHeroTab;

                if (tab != null)
                {
                    icon = tab.IconResId;
                    name = tab.Name;
                    // Hero fragments and ordinary fragments are both flagged IsFrag.
                    if (tab.Type == (int)LJItemTypeEnum.HeroFrag
                        || tab.Type == (int)LJItemTypeEnum.Frag)
                    {
                        info.IsFrag = true;
                    }
                    info.ItemType = (LJItemTypeEnum)tab.Type;
                    info.Quality = tab.Quality;
                }
                else if (equiptab != null)
                {
                    icon = equiptab.IconResId;
                    name = equiptab.Name;
                    info.ItemType = LJItemTypeEnum.Equip;
                    info.Quality = equiptab.Quality;
                }
                else if (heroTab != null)
                {
                    icon = heroTab.IconResId;
                    name = heroTab.Name;
                    // Heroes get item type None and quality 1.
                    info.ItemType = LJItemTypeEnum.None;
                    info.Quality = 1;
                }
                // An id found in none of the tables still adds an entry, with icon -1 and an empty
                // name.
                info.Number = item.ItemCount;
                info.Id = itemId;
                info.name = name;
                info.icon = icon;
                mail.Item.Add(info);
            }
        }

        /// <summary>
        /// Appends the attachments in their original order.
        /// </summary>
        private void FillDropItem(List<AccItem> dropList,MailInfo mail)
        {
            foreach (var item in dropList)
            {
                AppendOneDropItem(item, mail);
            }
        }

        /// <summary>
        /// Rebuilds the list once for each mail add or delete operation in the change. A change
        /// carrying two such operations rebuilds twice, and other operations are ignored.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe dt = data as LJDtPlayerMe;
            if (dt != null)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if ((param is LJDtPlayerMe.OPMailAddNotice) || (param is LJDtPlayerMe.OPMailDelNotice))
                    {
                        UpdateMail(dt);
                    }
                }
            }
        }
    }
}
