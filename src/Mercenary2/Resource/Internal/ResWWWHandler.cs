/*
 * Callback type taking the LJResWWW instance named downloading and returning nothing.
 */
namespace Cymevel.Mercenary2.Resource.Internal
{
    public delegate void ResWWWHandler(LJResWWW downloading);
}
