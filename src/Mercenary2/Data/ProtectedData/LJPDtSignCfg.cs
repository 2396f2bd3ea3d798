/*
 * Empty subclass; all members come unchanged from LJDtSignCfg.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtSignCfg : LJDtSignCfg
    {
    }
}
