namespace Cymevel.Mercenary2.Sound
{
    /// <summary>
    /// 声音预加载完成回调事件处理器
    /// </summary>
    public delegate void SoundLoadedHandler();
}
