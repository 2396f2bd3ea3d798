/*
 * Parameterless callback type with no return value, named for all resources downloaded.
 */
namespace Cymevel.Mercenary2.Main.Internal
{
    public delegate void OnAllResDownloaded();
}
