/*
 * Payment validation request sending a channel id together with its data string.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 充值校验
	/// </summary>
	public class LJPayVaildProtocol : LJClientSendProtocolBase
	{
		public string ChannelId { get; set; }
		public String Data { get; set; }
	}
}
