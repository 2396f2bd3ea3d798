using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// What the task screens hand on: the claimed task's event type, drop bag and reward hero
    /// quality (for the reward panel), and whether a screen was opened from a task's Go.
    /// </summary>
    public class LJUIDataTask : LJUIData
    {
        public LJTaskEventTypeEnum TaskEventType;
        public int DropId;
        public int RewardHeroQuality;
        public bool OpenFromTask;

        private static LJUIDataTask handler = null;

        public static LJUIDataTask Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataTask();
                }
                return handler;
            }
        }
    }
}
