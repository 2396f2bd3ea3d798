namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 持久数据响应客户端查询请求后的查询事件处理器
    /// </summary>
    public delegate void DataQueryHandler(LJData data);
}
