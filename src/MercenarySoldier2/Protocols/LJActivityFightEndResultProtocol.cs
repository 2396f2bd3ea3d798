/*
 * Extends the fight-end result with an int activity type and that activity's state record.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJActivityFightEndResultProtocol : LJFightEndResultBaseProtocol
    {
        public int Type { get; set; }

        public LJActivityInfo ActivityInfo;
    }
}
