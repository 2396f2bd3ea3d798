using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One round of a peak-arena challenge: both sides, their heroes, the battle seed and the
    /// server's verdict.
    /// </summary>
    public class LJChallgeTeamMember
    {
        public string WinerId;
        public string ChallengerCharID;
        public string ChallengerName;
        public int ChallengerIcon;
        public string DefenderCharID;
        public string DefenderName;
        public int DefenderIcon;
        public List<LJDtHero> chaMapHero = new List<LJDtHero>();
        public List<LJDtHero> defMapHero = new List<LJDtHero>();
        public int RandomSeed;
        public LJFightEndResultBaseProtocol WarResult;
    }

    /// <summary>
    /// The rounds of a peak-arena challenge (or its replay), in fight order.
    /// </summary>
    public class LJPeakedArenaFightInfo
    {
        public List<LJChallgeTeamMember> ChallgeQueue = new List<LJChallgeTeamMember>();

        /// <summary>
        /// Null for an index outside the queue.
        /// </summary>
        public LJChallgeTeamMember GetChallges(int index)
        {
            if (index < 0 || index >= ChallgeQueue.Count)
            {
                return null;
            }
            return ChallgeQueue[index];
        }

        public void Clear()
        {
            ChallgeQueue.Clear();
        }
    }
}
