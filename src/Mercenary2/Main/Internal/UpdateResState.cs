/*
 * Resource update states 0 to 3: CheckVersion, UpdateCompare, Updating, then Done.
 */
namespace Cymevel.Mercenary2.Main.Internal
{
    public enum UpdateResState
    {
        enum_UpdateRes_CheckVersion = 0,
        enum_UpdateRes_UpdateCompare,
        enum_UpdateRes_Updating,
        enum_UpdateRes_Done
    }

}
