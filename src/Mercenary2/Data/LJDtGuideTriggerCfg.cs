/*
 * Abstract LJDtTabCfg base for LJDtGuideTriggerTab rows; it adds only a protected constructor.
 */
#pragma warning disable 0219



namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 数据表配置的基类。
    /// </summary>
    public abstract class LJDtGuideTriggerCfg : LJDtTabCfg<LJDtGuideTriggerTab>
    {
        protected LJDtGuideTriggerCfg()
            : base()
        {
        }

    }
}
