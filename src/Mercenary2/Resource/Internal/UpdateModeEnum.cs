/*
 * Byte update modes numbered by order: None 0, Start 1, Later 2.
 */
namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>  
    /// 更新模式  
    /// 默认为空，开始更新，稍后更新  
    /// </summary>  
    public enum UpdateModeEnum : byte
    {
        None,
        Start,
        Later
    }
}
