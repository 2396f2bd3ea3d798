/*
 * Abstract config bound to LJDtReplaceWorldTab; only subclasses construct it.
 */
namespace Cymevel.Mercenary2.Data
{
    // 配置基类
    public abstract class LJDtReplaceWorldCfg : LJDtTabCfg<LJDtReplaceWorldTab>
    {
        protected LJDtReplaceWorldCfg()
        {
        }
    }
}
