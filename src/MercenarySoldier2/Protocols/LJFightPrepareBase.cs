using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Shared lineup fields for fight-prepare requests; subclasses add the target map or mission.
    /// </summary>
    public class LJFightPrepareBase : LJClientSendProtocolBase
    {
        /// <summary>
        /// 编辑武将ID列表(PVE等最多3个武将ID，PVP8个武将ID, 世界BOss 最多5个副官,0默认留坑)
        /// </summary>
        public List<int> LineupHeroIds { get; set; }

        /// <summary>
        /// 替补武将英雄ID列表(PVE等最多0个副官的武将ID)
        /// </summary>
        public List<int> SubstituteIds { get; set; }

        /// <summary>
        /// 佣兵武将
        /// </summary>
        public List<LJPveFriend> Friends { get; set; }

        /// <summary>
        /// 玩家1是否装备策划1
        /// </summary>
        public int Pos1ConfigId { get; set; }

        /// <summary>
        /// 玩家2是否装备策划2
        /// </summary>
        public int Pos2ConfigId { get; set; }
    }
}
