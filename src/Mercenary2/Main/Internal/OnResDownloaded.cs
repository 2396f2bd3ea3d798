/*
 * Callback taking a packet_id and a bool suc for one download.
 */
namespace Cymevel.Mercenary2.Main.Internal
{
    public delegate void OnResDownloaded(int packet_id, bool suc);
}
