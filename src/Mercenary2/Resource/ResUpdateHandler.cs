/*
 * Callback handed a float progress value for a resource update.
 */
namespace Cymevel.Mercenary2.Resource
{
    public delegate void ResUpdateHandler(float progress);
}
