using System;
using System.Collections.Generic;


namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 邮件arg
    /// </summary>
    public class LJMailItemProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public LJMailTypeEnum TypeEnum { get; set; }
        /// <summary>
        /// 发送人
        /// </summary>
        public string SendCharId { get; set; }
        /// <summary>
        /// 发送人名称
        /// </summary>
        public string SendCharName { get; set; }
        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead { get; set; }
        /// <summary>
        /// 是否领取
        /// </summary>
        public bool IsRecive { get; set; }
        /// <summary>
        /// 是否可领取
        /// </summary>
        public bool IsCanReceive { get; set; }
        /// <summary>
        /// 邮件配置id
        /// </summary>
        public int ConfigId { get; set; }

        /// <summary>
        /// 动态内容是否已更新
        /// </summary>
        public bool IsDynUpdate { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 附件
        /// </summary>
        public string AttachmentDesc { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// 进度邮件
        ///  个人进度奖励: "20:600_0"，20是操作类型，600是编号，0是key值，这样客户端知道，600在这个进度中获取没有，后端可以寻求更好的方法。
        /// </summary>
        public string MailProgress { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        public LJOptTypeEnum SourceType { get; set; }
   }

    /// <summary>
    /// 邮件列表
    /// </summary>
    public class LJMailListResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// Whole mail list in one reply; the client rebuilds its mailbox from it.
        /// </summary>
        public List<LJMailItemProtocol> List { get; set; }
    }
}
