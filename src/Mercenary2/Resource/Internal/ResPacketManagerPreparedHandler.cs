/*
 * Parameterless callback type with no return value, for the resource packet manager.
 */
namespace Cymevel.Mercenary2.Resource.Internal
{
    public delegate void ResPacketManagerPreparedHandler();
}
