/*
 * Declares LJPDtAllianceTuituCfg as a subclass of LJDtAllianceTuituCfg that adds no members.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtAllianceTuituCfg : LJDtAllianceTuituCfg
    {
    }
}
