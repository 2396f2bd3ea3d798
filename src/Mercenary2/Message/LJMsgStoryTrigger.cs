namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the story (MsgTarget.Story) that trigger TriggerType happened, with its parameter
    /// (a level, mission or task id, ...).
    /// </summary>
    public class LJMsgStoryTrigger : LJMsgArgs
    {
        public LJMsgStoryTrigger(StoryTriggerType triggerType, int param)
        {
            TriggerType = triggerType;
            Param = param;
        }

        public StoryTriggerType TriggerType { get; private set; }

        public int Param { get; private set; }
    }
}
