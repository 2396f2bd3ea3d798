namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 查看宝物分配记录
	/// </summary>
	public class LJAllianceWarAssignRecordProtocol : LJClientSendProtocolBase
	{
	}
}
