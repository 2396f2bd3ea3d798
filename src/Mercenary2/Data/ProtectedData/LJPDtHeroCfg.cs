/*
 * Empty derivation of LJDtHeroCfg; every member comes from the base.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtHeroCfg : LJDtHeroCfg
    {
    }
}
