namespace Cymevel.Mercenary2.Scene
{
    /// <summary>
    /// 场景预加载完成回调事件处理器
    /// </summary>
    public delegate void SceneLoadedHandler();
}
