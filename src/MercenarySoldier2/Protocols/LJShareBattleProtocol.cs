/*
 * Shares a battle report of Type and Id into a chat channel, with Param and Content text.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJShareBattleProtocol : LJClientSendProtocolBase
	{
		public LJBattleReportTypeEnum Type { get; set; }
		public string Id { get; set; }
		public LJChatChannelTypeEnum ChannelType { get; set; }
		public string Param { get; set; }
		public string Content { get; set; }
	}
}
