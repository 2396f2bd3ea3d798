/*
 * Empty subclass; all members come unchanged from LJDtShopAllianceCfg.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtShopAllianceCfg : LJDtShopAllianceCfg
    {
    }
}
