/*
 * Adds nothing to LJDtMysticCastleCfg; its body is empty.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtMysticCastleCfg : LJDtMysticCastleCfg
    {
    }
}
