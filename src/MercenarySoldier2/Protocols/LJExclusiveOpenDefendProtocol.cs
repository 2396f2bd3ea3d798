namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 开启防守
	/// </summary>
	public class LJExclusiveOpenDefendProtocol : LJClientSendProtocolBase
	{
	}
}
