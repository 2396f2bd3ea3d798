namespace Cymevel.Mercenary2.Logic.Map
{
    /// <summary>
    /// 地图预加载完成事件处理器
    /// </summary>
    public delegate void LJMapLoadedHandler();
}
