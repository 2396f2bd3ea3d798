using System.Collections.Generic;

namespace Cymevel.Mercenary2.Logic.Configuration
{
    /// <summary>
    /// Records the skills the enemy side casts in the tutorial battle, so the guide can time its
    /// hints after them.
    /// </summary>
    public class LJVirtualGuideTimeManager
    {
        public static LJVirtualGuideTimeManager Instance { get; } = new LJVirtualGuideTimeManager();

        public List<ushort> VirtualData { get; } = new List<ushort>();

        public void AddVirtualData(ushort skillId)
        {
            VirtualData.Add(skillId);
        }
    }
}
