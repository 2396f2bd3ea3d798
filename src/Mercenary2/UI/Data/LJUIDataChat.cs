/*
 * Holds shared state for the chat screens: per-channel message lists, world-chat limits and costs,
 * the current chat target, blacklist panel state and war-report fields. SetChatMsg packs a type
 * number, two names and content into a newline-separated string. GetChatMsg splits such a string
 * back into chatType, the name fields and ChatContent. GetHistoryTime picks the last message time
 * of the list that matches tabIndex. One instance is shared through Instance, which is rebuilt
 * after the old one is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
	public class LJUIDataChat : LJUIData
	{
		/// <summary>
		/// 1:chat 2:warReport
		/// </summary>
		public enum ChatType : int
		{
			chat = 1,
			warReport = 2,
			ResourcewarReport = 3, //对资源战报解析标记
			ResourceWarShareReport = 4, // 分享的资源战报
			Peaked = 5, // 巅峰对决战报
		};

		/// <summary>
		/// GetHistoryTime compares this with 0, 1 and 2 to pick the world, alliance or private
		/// list.
		/// </summary>
		public byte tabIndex;
		public byte oldTabIndex = 4;

		public byte maxNum;
		public int worldChatUseNum;
		public byte wordChatCost;
		public byte worldChatCd;
		public byte worldChatLevel;
		public byte blacklistNumber;
		public byte OtherChannelCD;

		public List<LJChatSendMessageNotifyProtocol> worldChatList = new List<LJChatSendMessageNotifyProtocol>();
		public List<LJChatSendMessageNotifyProtocol> allianceChatList = new List<LJChatSendMessageNotifyProtocol>();
		public List<LJChatSendMessageNotifyProtocol> privateChatList = new List<LJChatSendMessageNotifyProtocol>();

		public LJChatChannelTypeEnum Channel;//聊天频道种类

		public string userId;
		public int allianceId;
		public int listCount;
		public bool inMaze;

		public bool blackListPanelInit;
		public bool blackListPanelShow;

		public LJUIData.UICallBack chatMainPanelChangeTabCallBack;

		#region 视频聊天相关
		public string PrivacyCharId = string.Empty;     //视频聊天对方的CharId
		public string PrivacyCharName = string.Empty;   //视频聊天对方的用户名
		public bool inPrivaceChannel;	//当前是否是私人聊天频道  只在视频聊天时使用	
		public string Content = string.Empty;   //聊天内容

		#endregion

		#region 战报相关属性
		public ChatType chatType = ChatType.chat;
		public string UserNameAttack;
		public string UserNameDefense;
		public string ChatContent;
		public string WarId;
		public int ResourcePage;//对应的资源战报所属page
		public string WarIdToShow;
		#endregion
		/// <summary>
		/// 获取或设置所聊天的玩家名字
		/// </summary>
		public string chatTarget
		{
			get;
			set;
		}

		/// <summary>
		/// 设置聊天世界发言消息类型 1:chat 2:warReport
		/// </summary>
		/// <param name="type"></param>
		/// <param name="UserNameAttack"></param>
		/// <param name="UserNameDefense"></param>
		/// <param name="ChatContent"></param>
		public string SetChatMsg(ChatType type, string UserNameAttack, string UserNameDefense, string ChatContent)
		{
			// A ChatType value outside the named members leaves this empty.
			string msgString = string.Empty;
			if(type == ChatType.chat)
			{
				// Five newline-separated fields: the literal "null", the type number, both names
				// and the content. For example, chat with names A and B and content hi gives
				// "null\n1\nA\nB\nhi", which GetChatMsg splits back into five parts.
				msgString = string.Format("{0}\n{1}\n{2}\n{3}\n{4}", "null", type.GetHashCode(), UserNameAttack, UserNameDefense, ChatContent);
			}
			else if (type == ChatType.warReport || type == ChatType.ResourcewarReport || type == ChatType.ResourceWarShareReport || type == ChatType.Peaked)
			{
				// Report types start with a newline, so field 0 is empty and the type still lands
				// in field 1 as in the chat format; warReport gives "\n2\nA\nB\nx".
				msgString = string.Format("\n{0}\n{1}\n{2}\n{3}", type.GetHashCode(), UserNameAttack, UserNameDefense, ChatContent);
			}
			return msgString;
		}
		/// <summary>
		/// 获取聊天信息
		/// </summary>
		/// <param name="chatMsg"></param>
		public bool GetChatMsg(string chatMsg)
		{
			if (string.IsNullOrEmpty(chatMsg))
			{
				return false;
			}
			// The limit of 5 keeps any newlines inside the content within the last field; fewer
			// than five parts means the string is not in this format.
			string[] splits = chatMsg.Split(new char[] { '\n' }, 5);
			if (splits.Length != 5)
			{
				return false;
			}
			// A field 1 that is not a number is treated as not a chat message.
			int typeValue;
			if (!int.TryParse(splits[1], out typeValue))
			{
				return false;
			}
			// Any number is accepted and cast, so values outside the named members pass through
			// and count as reports at the final return.
			this.chatType = (ChatType)typeValue;
			UserNameAttack = splits[2];
			UserNameDefense = splits[3];
			ChatContent = splits[4];
			if (chatType == ChatType.warReport || chatType == ChatType.ResourcewarReport || chatType == ChatType.ResourceWarShareReport || chatType == ChatType.Peaked)
			{
				WarId = splits[0];
			}
			if (chatType == ChatType.ResourceWarShareReport)
			{
				// If the content does not parse, TryParse leaves ResourcePage at 0.
				if (int.TryParse(ChatContent, out ResourcePage))
				{
					ResourcePage = int.Parse(ChatContent);
				}
			}
			// The fields are still stored for plain chat, but false tells the caller the message
			// is not a report.
			if (chatType == ChatType.chat)
			{
				return false;
			}
			return true;
		}

		#region 免费聊天次数
		public int worldChatFreeNum = -1;

		public LJMoneyTypeEnum worldChatCostType = LJMoneyTypeEnum.Diamond;
		#endregion





		#region 获取历史聊天记录相关
		public DateTime oldWorldTime = new DateTime(1990, 10, 14);
		/// <summary>
		/// Returns the SendTime of the last message in the list chosen by tabIndex. A null or empty
		/// list, or a tab outside 0 to 2, falls through to DateTime.MinValue ticks, which is 0.
		/// </summary>
		public long GetHistoryTime()
		{
			if (tabIndex == 0 &&
				null != worldChatList && 0 != worldChatList.Count)
			{
				return worldChatList[worldChatList.Count - 1].SendTime;
			}
			if (tabIndex == 1 &&
				null != allianceChatList && 0 != allianceChatList.Count)
			{
				return allianceChatList[allianceChatList.Count - 1].SendTime;
			}
			if (tabIndex == 2 &&
				null != privateChatList && 0 != privateChatList.Count)
			{
				return privateChatList[privateChatList.Count - 1].SendTime;
			}
			DateTime dateTime = DateTime.MinValue;
			return dateTime.Ticks;
		}
		#endregion

		#region VIP超出世界聊天次数
		public int VipLevelChatNum = -1;
		#endregion



		/// <summary>
		/// 获取或设置聊天对像
		/// </summary>
		public ChatCharInfo chatTargetInfo
		{
			get;
			set;
		}

		/// <summary>
		/// 获取聊天目标玩家的等级
		/// </summary>
		public ushort userLevel
		{
			get;
			set;
		}

		/// <summary>
		/// 获取聊天目标玩家的公会名
		/// </summary>
		public string allianceName
		{
			get;
			set;
		}

        /// <summary>
        /// 黑名单面板数据
        /// </summary>
		public ChatCharInfo touchTargetInfo
		{
			get;
			set;
		}
		public List<ChatCharInfo> BlackList
		{
			get;
			set;
		}
		public int blackListTouchIndex
		{
			get;
			set;
		}
        /// <summary>
        /// 控制黑名单面板中删除按钮点击事件
        /// </summary>
		public bool canClickRemoveBtn = true;

		public int changedTab = -1;

		#region 单实例
		private static LJUIDataChat handler = null;

		/// <summary>
		/// 获取LJUIDataChat实例
		/// </summary>
		public static LJUIDataChat Instance
		{
			get
			{
				// A disposed instance is dropped so the next access builds a fresh one with
				// default field values; callers that kept the old reference still hold the
				// disposed object.
				if (null != handler && true == handler.IsDispose)
				{
					handler = null;
				}
				if (null == handler)
				{
					handler = new LJUIDataChat();
				}
				return handler;
			}
		}
		#endregion
	}
}
