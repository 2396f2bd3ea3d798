namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the guide that guide GuideId is finished.
    /// </summary>
    public class LJMsgGuideFinish : LJMsgArgs
    {
        public LJMsgGuideFinish(int guideId)
        {
            GuideId = guideId;
        }

        public int GuideId { get; private set; }
    }
}
