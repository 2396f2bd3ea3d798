/*
 * Holds the data behind the mail screens. ItemInfo describes one reward entry, MailInfo the body
 * and rewards of a mail, MailItem one row of the mail list tying the two together, and ParseInfo a
 * piece of text with a URL flag. LJUIDataMail is a lazily created shared instance that keeps the
 * mail list and the selected mail index, and it is replaced by a fresh one on the next access once
 * it reports being disposed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    //邮件物品信息
    public class ItemInfo
    {
        public int Id { get; set; } //ID
        public int Number { get; set; } //数量
        public bool IsFrag { get; set; } //若为装备，是否碎片显示
        public LJItemTypeEnum ItemType { get; set; } //物品类型
        public object icon = null; //icon
        public string name = string.Empty;
        public byte Quality { get; set; }
        public LJDropDownEnum DropType { get; set; } //类型

        public ItemInfo()
        {
        }
    }

    //邮件信息
    public class MailInfo
    {
        public string title = string.Empty; //邮件标题
        public string from = string.Empty; //邮件来自
        public string to = string.Empty; //邮件发往
        public string content = string.Empty; //邮件内容
        /// <summary>
        /// Money is a list of reward entries rather than a single amount; both reward lists start
        /// empty, so callers can add to them without a null check.
        /// </summary>
        public List<ItemInfo> Money = new List<ItemInfo>(); //奖励金币数量
        public List<ItemInfo> Item = new List<ItemInfo>(); //奖励物品信息(若抽取是装备，装备类型可取值)
        public string MailProgress = string.Empty; //服务器领取进度
        public LJOptTypeEnum SourceType { get; set; } //来源
        public bool IsGainable { get; set; } //是否可领取
        public bool IsCanReceiveReward { get; set; } //是否可领取


        public MailInfo()
        {
        }
    }

    //邮件
    public class MailItem
    {
        public DateTime createTime;
        public string title = string.Empty; //标题
        public bool isReaded; //是否已读
        public bool isCanOpen; //是否可以打开
        public string from = string.Empty; //发送者
        public string time = string.Empty; //时间
        /// <summary>
        /// Unlike title and from, id and mailInfo have no initializer and stay null until they are
        /// set.
        /// </summary>
        public string id; //服务器ID
        public int TabId; //TabID
        public MailTypeEnum type; //邮件类型
        public MailTemplate template; //邮件模板
        public MailInfo mailInfo;

        public LJOptTypeEnum sourceType;
    }

    //解析
    public class ParseInfo
    {
        public string Str { get; set; }
        public bool IsURL { get; set; }

        public ParseInfo()
        {
        }
    }

    public class LJUIDataMail : LJUIData
    {
        public LJUIData.UICallBack UpdataCb;
        /// <summary>
        /// Backing field for Instance, which clears it and builds a new instance when the held one
        /// reports IsDispose.
        /// </summary>
        private static LJUIDataMail handler = null;

        ////////////////////////////////////////////
        //新邮件界面
        //邮件列表
        public List<MailItem> mailList = new List<MailItem>();

        //当前选择的邮件index
        public int selMailIndex = -1;
        //新邮件界面
        ////////////////////////////////////////////
        //url解析
        public const string URLParse = "#URL{";

        public static LJUIDataMail Instance
        {
            get
            {
                // A disposed instance is dropped first, so the check below builds a fresh one with
                // an empty mailList and selMailIndex back at -1.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMail();
                }

                return handler;
            }
        }
    }
}
