/*
 * Callback handed a loaded resource object and its name string.
 */
namespace Cymevel.Mercenary2.Resource
{
    public delegate void ResLoadedHandler(object resObj, string strName);
}
