/*
 * Holds the data shapes for a mail entry and its attachment items. LJDtMail's properties have
 * protected setters, so derived classes fill them, except TabId, which any caller can set. Nothing
 * in this code fills or reads these values.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
	/// <summary>
	/// One attachment entry (item id, type and count); a mail's AttachmentDesc holds a list of
	/// these.
	/// </summary>
	public class AccItem
	{
		// 物品ID 
		public int ItemId { get; set; }
		// 物品类型 
		public int ItemType { get; set; }
		// 物品数量 
		public int ItemCount { get; set; }
	}

	public class LJDtMail
	{
		public const string AccMail = "#Acc{";

		protected bool isServerContent = false;

		public LJDtMail()
		{
		}
	

		// ID
		public string Id { get; protected set; }
        public ushort TabId { get; set; }
		// 邮件类型
		public MailTypeEnum Type { get; protected set; }
		// 发送方编号
		public string SenderCharId { get; protected set; }
		// 发送方名字
		public string SenderCharName { get; protected set; }
		// 已读标志
		public bool IsReaded { get; protected set; }
		// 已收标志
		public bool IsRecived { get; protected set; }
		// 是否可以被打开
		public bool IsCanOpen { get; protected set; }
		// 传送时间
		public DateTime CreateTime { get; protected set; }
		// 标题
		public string Title { get; protected set; }
		// 内容:字符串型
		public string Content { get; protected set; }
		// 附件列表: 
		public List<AccItem> AttachmentDesc { get; protected set; }
		// 截止可以领取时间: 如果为空值就是不限
		public DateTime? EndTime { get; protected set; }
		// 邮件进度:
		public string MailProgress { get; protected set; }
		// 附加物品的接受类型 LJOptType
		public LJOptTypeEnum SourceType { get; protected set; }
		public bool IsGainable { get; protected set; }

		public string Content2 { get; protected set; }
	}//class end
}//namespace end
