/*
 * Load modes stored as bytes, None = 0 through Platform = 5 by order.
 */
namespace Cymevel.Mercenary2.Resource.Internal
{
    public enum LoadModeEnum : byte
    {
        None,
        ResLocal,
        ResServer,
        FromScene,
        RecordServer,
        Platform
    }
}
