namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// 消息参数基类
    /// </summary>
    public abstract class LJMsgArgs
    {
    }
}
