namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the guide (MsgTarget.Guide) that trigger TriggerType happened, with its parameter
    /// (a panel id, skill index, level, function id, ... as text).
    /// </summary>
    public class LJMsgGuideTrigger : LJMsgArgs
    {
        public LJMsgGuideTrigger(GuideTriggerType triggerType, string param)
        {
            TriggerType = triggerType;
            Param = param;
        }

        public GuideTriggerType TriggerType { get; private set; }

        public string Param { get; private set; }
    }
}
