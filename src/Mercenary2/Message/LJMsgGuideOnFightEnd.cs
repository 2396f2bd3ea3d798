namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the guide that the fight of mission MissionId has ended.
    /// </summary>
    public class LJMsgGuideOnFightEnd : LJMsgArgs
    {
        public LJMsgGuideOnFightEnd(int missionId)
        {
            MissionId = missionId;
        }

        public int MissionId { get; private set; }
    }
}
