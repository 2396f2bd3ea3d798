using System.Collections.Generic;

namespace Cymevel.Mercenary2.Load
{
    /// <summary>
    /// Runs the queued task teams, one task a frame (LJGame calls Update every frame).
    /// </summary>
    public class LJLoadTaskManager
    {
        public static LJLoadTaskManager Instance { get; } = new LJLoadTaskManager();

        private List<LJLoadTaskTeam> teams = new List<LJLoadTaskTeam>();

        public void AddTaskTeam(LJLoadTaskTeam team)
        {
            teams.Add(team);
        }

        public void Update()
        {
            while (teams.Count > 0)
            {
                if (teams[0].RunNext())
                {
                    return;
                }
                teams.RemoveAt(0);
            }
        }

        /// <summary>
        /// Drops every task not yet run (the battle is being left).
        /// </summary>
        public void Destroy()
        {
            teams.Clear();
        }
    }
}
