/*
 * Listener told of a guide's start and end, each by its int id.
 */
namespace Cymevel.Mercenary2.Logic.Guide
{
    public interface IGuideStateListener
    {
        void OnGuideBegin(int guiID);
        void OnGuideEnd(int guiID);
    }
}
