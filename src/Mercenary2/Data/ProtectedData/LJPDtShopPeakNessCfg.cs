/*
 * Empty subclass; all members come unchanged from LJDtShopPeakNessCfg.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtShopPeakNessCfg : LJDtShopPeakNessCfg
    {
    }
}
