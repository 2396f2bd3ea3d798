/*
 * Language kinds with fixed values: CH is 0 and EN is 1.
 */
namespace Cymevel.Mercenary2.Main.Internal
{
    public enum LanugageType
    {
        CH = 0,
        EN = 1,
    }
}
