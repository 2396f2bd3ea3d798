namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 数据参数基类。
    /// </summary>
    public abstract class LJDtParam
    {
    }
    /// <summary>
    /// 数据查询参数基类。
    /// </summary>
    public abstract class LJDtQueryParam : LJDtParam
    {
        /// <summary>
        /// Set this to reload data that is already loaded, instead of getting the cached result.
        /// </summary>
        public bool Refresh { get; set; }
    }
    /// <summary>
    /// 数据操作参数基类。
    /// </summary>
    public abstract class LJDtOperationParam : LJDtParam
    {
    }
}
