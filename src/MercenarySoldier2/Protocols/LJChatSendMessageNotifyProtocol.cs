using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 收到消息服务器发送给客户端的协议
    /// </summary>
    [Serializable]
    public class LJChatSendMessageNotifyProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 频道类型
        /// </summary>
        public LJChatChannelTypeEnum Channel { get; set; }



        #region 发送者信息
        /// <summary>
        /// 发送者信息
        /// </summary>
        public ChatCharInfo Sender { get; set; }
        /// <summary>
        /// 目标信息 地图上点击私聊时用到该信息
        /// </summary>
        public String TargetInfo { get; set; }

        /// <summary>
        /// 当类型0聊天时为空,1系统时为系统参数 2.滚动信息为滚动事件参数({"PlayerName":玩家名称,"AllianceName":所在联盟名称,"AllianceType":0(0=不显示 1=黑 2=白),"AllianceLevel":联盟等级})
        /// </summary>
        public String Param { get; set; }

        /// <summary>
        /// 聊天内容
        /// </summary>
        public String Content { get; set; }

        /// <summary>
        /// 目标角色聊天聊天内容
        /// </summary>
        public String TargetContent { get; set; }

        /// <summary>
        /// 发送聊天的时间
        /// </summary>
        public long SendTime { get; set; }

        #endregion
    }
}
