/*
 * Virtual fight ids: IDVirtualBattle is 10000, and End is one above it.
 */
namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// 虚拟ID
    /// </summary>
    public enum VirtualFightId
    {
        Null = 0,
        IDVirtualBattle = 10000,
        End = 10001
    }
}
