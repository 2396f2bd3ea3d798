/*
 * Abstract LJDtTabCfg base for LJDtHeroTab rows; it adds only a protected constructor.
 */
#pragma warning disable 0219



namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 数据表配置的基类。
    /// </summary>
    public abstract class LJDtHeroCfg : LJDtTabCfg<LJDtHeroTab>
    {
        protected LJDtHeroCfg()
            : base()
        {
        }

    }
}
