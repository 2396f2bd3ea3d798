namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 购买掠夺次数
	/// </summary>
	public class LJCharResourceBuyGrabNumProtocol : LJClientSendProtocolBase
	{
	}
}
