/*
 * Abstract config bound to LJDtSceneTab; only subclasses construct it.
 */
namespace Cymevel.Mercenary2.Data
{
    // 配置基类
    public abstract class LJDtSceneCfg : LJDtTabCfg<LJDtSceneTab>
    {
        protected LJDtSceneCfg()
        {
        }
    }
}
