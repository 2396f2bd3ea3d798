using System.Collections.Generic;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// Tasks that belong together (the fighters of one wave); the team is done when all have run.
    /// </summary>
    public class LJLoadTaskTeam
    {
        protected Queue<LJLoadTask> tasks = new Queue<LJLoadTask>();

        public int TaskCount { get { return tasks.Count; } }

        public void AddTask(LJLoadTask task)
        {
            tasks.Enqueue(task);
        }

        /// <summary>
        /// Runs the next task; false once none is left.
        /// </summary>
        public bool RunNext()
        {
            if (tasks.Count == 0)
            {
                return false;
            }
            tasks.Dequeue().Run();
            return true;
        }
    }
}
