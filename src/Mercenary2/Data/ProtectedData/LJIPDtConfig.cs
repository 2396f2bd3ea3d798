/*
 * Lets a protected-data type be handed its int resId through SetResId.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public interface LJIPDtConfig
    {
        void SetResId(int resId);
    }
}
