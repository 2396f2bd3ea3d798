/*
 * Adds no members to LJDtHeroContactCfg; all behaviour is inherited.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtHeroContactCfg : LJDtHeroContactCfg
    {
    }
}
