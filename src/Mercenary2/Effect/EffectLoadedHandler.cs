namespace Cymevel.Mercenary2.Effect
{
    /// <summary>
    /// 特效预加载完成回调事件处理器
    /// </summary>
    public delegate void EffectLoadedHandler();
}
