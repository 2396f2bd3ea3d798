/*
 * A login request carrying two plain strings: a login key and a channel id.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 客户端登录
	/// </summary>
	public class LJCaldalioClientLoginProtocol : LJClientSendProtocolBase
	{

		public LJCaldalioClientLoginProtocol()
		{

		}

		public string LoginKey { get; set; }

		public string ChannelId { get; set; }

	}
}
