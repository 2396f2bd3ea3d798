/*
 * Subclasses LJDtCRandomNameCfg with an empty body, changing no behaviour.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtCRandomNameCfg : LJDtCRandomNameCfg
    {
    }
}
