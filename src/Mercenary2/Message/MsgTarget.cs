/*
 * A [Flags] enum naming where a message goes and which part answers it, so members may be combined
 * bitwise.
 */
namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// 消息发送和响应目标
    /// </summary>
    [System.Flags]
    public enum MsgTarget
    {
        None     = 0x0,
        Data     = 0x01,
        Main     = 0x02,
        UI       = 0x04,
        Guide    = 0x05,
        Story    = 0x06,
        Regcharge = 0x07,
        Resource = 0x08,
    }
}
