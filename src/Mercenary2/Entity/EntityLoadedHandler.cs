namespace Cymevel.Mercenary2.Entity
{
    /// <summary>
    /// 实体预加载完成回调事件处理器
    /// </summary>
    public delegate void EntityLoadedHandler();
}
