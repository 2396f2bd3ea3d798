namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取战报信息
	/// </summary>
	public class LJCharResourceWarRecodeProtocol : LJClientSendProtocolBase
	{
	}
}
