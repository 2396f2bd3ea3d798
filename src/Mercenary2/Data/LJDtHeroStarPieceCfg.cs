/*
 * Abstract LJDtTabCfg base for LJDtHeroStarPieceTab rows; it adds only a protected constructor.
 */
#pragma warning disable 0219



namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 数据表配置的基类。
    /// </summary>
    public abstract class LJDtHeroStarPieceCfg : LJDtTabCfg<LJDtHeroStarPieceTab>
    {
        protected LJDtHeroStarPieceCfg()
            : base()
        {
        }

    }
}
