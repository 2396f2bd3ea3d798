/*
 * Declares LJPDtAllianceTechnologyCfg as an empty subclass of LJDtAllianceTechnologyCfg, adding no
 * members.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtAllianceTechnologyCfg : LJDtAllianceTechnologyCfg
    {
    }
}
