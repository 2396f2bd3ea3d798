/*
 * Result for applying for alliance war goods; it adds no fields to its base.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWarApplyGoodsResultProtocol : LJClientReicveProtocolBase {

	}
}
