/*
 * Empty subclass; all members come unchanged from LJDtShopGoodsCfg.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtShopGoodsCfg : LJDtShopGoodsCfg
    {
    }
}
