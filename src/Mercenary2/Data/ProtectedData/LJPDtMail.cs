/*
 * Builds a mail entry from a server mail protocol in two stages. Prepare copies the fields, and
 * for server-written or alliance mails it also parses attachments and text from the protocol
 * itself. For other mails it queries the mail config, and OnMailCfgQueried fills the title, text
 * and attachments from the config tab. Both paths end by setting Prepared and calling the stored
 * handler: straight away for server-content mails, and after the config reply otherwise. ParseMail
 * turns "type|id|count" strings into AccItem entries, and CheckMailParseMailContent pulls an
 * attachment list that is embedded in the text.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Logic;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    // This class represents data of LJMail
    public class LJPDtMail : LJDtMail
    {
        /// <summary>
        /// Set by Prepare and called when preparation finishes on either path.
        /// </summary>
        protected DataPreparedHandler handler = null;

        public LJPDtMail()
        {


        }

        public bool Prepared { get; protected set; }

        /// <summary>
        /// For mails that are not server content, Title, Content and AttachmentDesc are only final
        /// once the handler runs or Prepared is true, because they are filled after the config
        /// query.
        /// </summary>
        public void Prepare(LJMailItemProtocol info, DataPreparedHandler handler)
        {
            // Save the handler
            this.handler = handler;

            // Fill data by param
            this.Id = info.Id;
            this.TabId = (ushort)info.ConfigId;
            this.Type = (MailTypeEnum)(byte)info.TypeEnum;
            if (info.SendCharId != null)
                this.SenderCharId = info.SendCharId;
            if (info.SendCharName != null)
                this.SenderCharName = info.SendCharName;
            this.IsReaded = info.IsRead;
            this.IsRecived = info.IsRecive;
            this.IsCanOpen = info.IsCanReceive;
            this.CreateTime = info.CreateTime;
            this.isServerContent = info.IsDynUpdate;
            this.EndTime = info.EndTime;
            this.SourceType = info.SourceType;
            this.MailProgress = info.MailProgress;

            //active anouncement
            if (isServerContent ||
                SourceType == LJOptTypeEnum.Alliance ||
                SourceType == LJOptTypeEnum.AllianceAutoGood ||
                SourceType == LJOptTypeEnum.AllianceChapterPass ||
                SourceType == LJOptTypeEnum.AllianceImpeach ||
                SourceType == LJOptTypeEnum.AllianceWorld)
            {
                // Server-written and alliance mails send their attachments in the protocol as
                // comma-separated entries, so these are parsed here and not taken from the config.
                List<string> attachmentDescs = LJStringConverter.StringToList<string>(info.AttachmentDesc, ',');
                AttachmentDesc = ParseMail(attachmentDescs);

                Content = info.Content;

                // If the text holds an embedded attachment block, that block replaces
                // AttachmentDesc and only the text after the last "#" is kept.
                Content = CheckMailParseMailContent(Content);
            }
            //activity turntable
            if (SourceType == LJOptTypeEnum.ResourcePoint)
            {
                List<string> attachmentDescs = LJStringConverter.StringToList<string>(info.AttachmentDesc, ',');
                AttachmentDesc = ParseMail(attachmentDescs);
                // Resource-point mails keep the protocol text in Content2, because Content is set
                // later from the config tab.
                Content2 = info.Content;
            }

            // Send the request message: mail config tabs
            if (isServerContent)
            {
                Title = info.Title;
                // Server content needs no config, so the handler runs before Prepare returns.
                Prepared = true;
                if (this.handler != null) this.handler();
            }
            else
            {
                // Queries all mail config entries, and the reply arrives in OnMailCfgQueried.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgMail, OnMailCfgQueried, new LJData.QPAll()));
            }
        }

        /// <summary>
        /// Each entry is split on '|', and entries with fewer than three parts are dropped. For
        /// example, "3|1001|5" becomes ItemType 3, ItemId 1001 and ItemCount 5.
        /// </summary>
        private List<AccItem> ParseMail(List<string> items)
        {
            List<AccItem> accItems = new List<AccItem>();

            foreach (string item in items)
            {
                string[] content = item.Split('|');
                if (content.Length>=3)
                {
                    int type = -1;
                    int id = -1;
                    int count = 0;
                    // int.TryParse writes 0 when it fails, so a field that is not a number gives
                    // 0, not the initial -1.
                    int.TryParse(content[0], out type);
                    int.TryParse(content[1], out id);
                    int.TryParse(content[2], out count);

                    AccItem item2 = new AccItem();
                    item2.ItemId = id;
                    item2.ItemType = type;
                    item2.ItemCount = count;

                    accItems.Add(item2);
                }

            }
            // Set even when no entry was kept. CheckMailParseMailContent sets it back to false
            // after its own ParseMail call.
            IsGainable = true;
            return accItems;
        }

        /// <summary>
        /// Prepared is set and the handler called even when the config or the tab is missing, so
        /// callers are always notified.
        /// </summary>
        protected void OnMailCfgQueried(LJData data)
        {
            // Get the mail config overview
            LJDtMailCfg cfg = data as LJDtMailCfg;
            if (cfg != null)
            {
                // Get the tab
                LJDtMailTab tab = cfg.GetTab(TabId) as LJDtMailTab;
                // Fill data
                if (null != tab&&!isServerContent)
                {
                    Title = tab.Title;
                    // Alliance mails keep their text and attachments from Prepare and only take
                    // the sender name from the tab.
                    if (SourceType!=LJOptTypeEnum.Alliance &&
                        SourceType != LJOptTypeEnum.AllianceAutoGood &&
                        SourceType != LJOptTypeEnum.AllianceChapterPass &&
                        SourceType != LJOptTypeEnum.AllianceImpeach &&
                        SourceType != LJOptTypeEnum.AllianceWorld)
                    {
                        Content = tab.Desc;
                        // Resource-point mails keep the attachments parsed in Prepare and take
                        // only the text from the tab.
                        if (SourceType!=LJOptTypeEnum.ResourcePoint)
                        {
                            AttachmentDesc = ParseMail(tab.DropList);
                        }

                        Content = CheckMailParseMailContent(Content);
                    }
                    else
                    {
                        SenderCharName = tab.From;
                    }
                }
            }

            // Set the prepared flag
            Prepared = true;
            if (this.handler != null) this.handler();
        }

        public void SetRead()
        {
            IsReaded = true;
        }

        public void SetReceived()
        {
            IsRecived = true;
        }

        /// <summary>
        /// Finds the AccMail marker, the last "}" and the last "#". If the marker comes before that
        /// "}", the text between the end of the marker and the "}" is parsed as attachments, and
        /// the text after the last "#" is returned. For example, the marker followed by
        /// "1|5|2}#Thanks" gives one item (type 1, id 5, count 2) and returns "Thanks". Otherwise
        /// the content is returned unchanged.
        /// </summary>
        protected string CheckMailParseMailContent(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }

            string localContent = content;
            int index1 = content.IndexOf(AccMail);
            int index2 = content.LastIndexOf("}");
            int index3 = content.LastIndexOf("#");
            
            if (index1 >= 0&&index1<index2)
            {
                int start = index1 + AccMail.ToString().Length;
                localContent = content.Substring(start, index2 - start);
                List<string> items = LJStringConverter.StringToList<string>(localContent, ',');
                AttachmentDesc = ParseMail(items);
                // With no "#", index3 is -1 and the whole content is returned.
                localContent = content.Substring(index3 + 1);
                // This comes after ParseMail, so the false here replaces the true that ParseMail
                // set.
                IsGainable = false;
            }
            return localContent;
        }
    }
}
