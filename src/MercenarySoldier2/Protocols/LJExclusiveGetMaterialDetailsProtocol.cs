namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 获取已开启的合成材料
	/// </summary>
	public class LJExclusiveGetMaterialDetailsProtocol : LJClientSendProtocolBase
	{
	}
}
