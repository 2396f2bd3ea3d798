using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 只留选人选好友状态，过副本请发CharLabyrinthFlashProtocol或CharLabyrinthInfosProtocol
    /// 天域进入
    /// 请求进入魔王观
    /// </summary>
    public class LJCharLabyrinthEnterProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// Heros and Friends start as null; the caller must assign both lists before sending.
        /// </summary>
        public LJCharLabyrinthEnterProtocol()
        {

        }

        /// <summary>
        /// 品质
        /// </summary>
        public LJQualityEnum Quality { get; set; }

        /// <summary>
        /// 上阵英雄SID
        /// </summary>
        public List<int> Heros { get; set; }

        /// <summary>
        /// 好友信息
        /// </summary>
        public List<LJPveFriend> Friends { get; set; }

    }
}
