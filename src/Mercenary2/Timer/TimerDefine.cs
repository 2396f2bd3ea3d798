namespace Cymevel.Mercenary2.Timer
{
    /// <summary>
    /// Timer的监听委托
    /// </summary>
    public delegate void TimerListener(object obj);
}
