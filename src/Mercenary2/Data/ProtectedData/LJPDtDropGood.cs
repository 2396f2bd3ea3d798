/*
 * Sets Type, TabId and Count in one constructor call, as the PVE fight's drop list needs.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtDropGood : LJDtDropGood
    {
        public LJPDtDropGood(DropGoodTypeEnum type, ushort tabId, int count)
        {
            Type = type;
            TabId = tabId;
            Count = count;
        }
    }
}
