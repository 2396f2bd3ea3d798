/*
 * Client shop purchase of Num units of ItemId; IsAllianceShop picks which shop.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
	public class LJAllianceWorldShopBuyProtocol: LJClientSendProtocolBase
	{
		public bool IsAllianceShop { get; set; }
		public string ItemId { get; set; }
		public int Num { get; set; }
	}
}
