/*
 * Adds no members to LJDtCUIPanelMutexCfg; all behaviour is inherited.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtCUIPanelMutexCfg : LJDtCUIPanelMutexCfg
    {
    }
}
