namespace Cymevel.Mercenary2.Logic
{
    /// <summary>
    /// 关卡预加载完成回调事件处理器
    /// </summary>
    public delegate void LevelLoadedHandler();
}
