/*
 * Subclasses LJDtHeroLevelCfg with an empty body, changing nothing.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtHeroLevelCfg : LJDtHeroLevelCfg
    {
    }
}
