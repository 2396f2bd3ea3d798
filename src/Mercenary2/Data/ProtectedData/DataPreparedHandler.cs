/*
 * Callback type with no parameters and no return value, for protected-data readiness.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public delegate void DataPreparedHandler();
}
