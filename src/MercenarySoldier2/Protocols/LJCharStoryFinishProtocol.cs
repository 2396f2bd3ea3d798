/*
 * Reports a finished story by its int id, so each message covers exactly one story.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 完成剧情
    /// </summary>
    public class LJCharStoryFinishProtocol : LJClientSendProtocolBase
    {

        public LJCharStoryFinishProtocol()
        {

        }

        /// <summary>
        /// 剧情ID
        /// </summary>
        public int StoryId { get; set; }

    }
}
