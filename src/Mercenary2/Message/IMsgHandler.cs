/*
 * Single-method contract: HandleMsg gets the sender object and an LJMsgArgs argument.
 */
namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// 消息处理器的处理方法
    /// </summary>
    public interface IMsgHandler
    {
        void HandleMsg(object sender, LJMsgArgs arg);
    }
}
