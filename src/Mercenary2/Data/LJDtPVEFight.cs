/*
 * Holds the state of one PVE fight and declares the parameter types used to start and finish it.
 * Each QP class is a query parameter carrying what the client sends: the lineup, map, mission and
 * props, and at the end the recorded battle inputs and final hero and monster state. Each OP class
 * is an operation parameter carrying a network response or a fight result. The fight's own
 * properties have protected setters, so only this class or a subclass fills them, and outside code
 * can only read them.
 */
namespace Cymevel.Mercenary2.Data
{
    using Cymevel.Mercenary2.Data.Net;
    using Cymevel.Mercenary2.Data.ProtectedData;
    using Cymevel.MercenarySoldier2.Protocols;
    using System.Collections.Generic;

    public class LJDtPVEFight : LJData
    {
        /// <summary>
        /// Protected-data drop list, which stays null until something assigns it; the public
        /// DropGoods view handles that case.
        /// </summary>
        protected List<LJPDtDropGood> dropGoods;
        /// <summary>
        /// Public and pre-filled with an empty list, so callers can add hero ids without a null
        /// check; LineupFriends below follows the same pattern.
        /// </summary>
        public List<int> LineupHeros = new List<int>();
        public List<LJPveFriend> LineupFriends = new List<LJPveFriend>();

        public LJDtPVEFight()
        {
        }

        public string ChallengerDetail { get; protected set; }

        public uint CharExp { get; protected set; }

        public string DefenderDetail { get; protected set; }

        /// <summary>
        /// Returns a fresh list on each call: an empty list when dropGoods is null, otherwise a
        /// copy made by ConvertAll, whose identity lambda relies on LJPDtDropGood converting
        /// implicitly to LJDtDropGood. Adding or removing entries in the result leaves dropGoods
        /// unchanged.
        /// </summary>
        public List<LJDtDropGood> DropGoods
        {
            get
            {
                return ((this.dropGoods == null) ? new List<LJDtDropGood>() : this.dropGoods.ConvertAll<LJDtDropGood>(x => x));
            }
        }

        public List<List<LJFightDropItem>> FightItems { get; protected set; }

        public uint Gold { get; protected set; }

        public uint HeroExp { get; protected set; }

        public ushort MapId { get; protected set; }

        public ushort MissionId { get; protected set; }

        public int RandomSeed { get; protected set; }

        public byte StarCount { get; protected set; }

        public LJWarResult WarResult { get; protected set; }

        /// <summary>
        /// Wraps the network response to an activity fight start so it can travel through the
        /// LJDtOperationParam path; OPActivityFightEndRes and OPBeginRes do the same for their
        /// responses.
        /// </summary>
        public class OPActivityFightBeginRes : LJDtOperationParam
        {
            public LJNetResActivityFight Res { get; set; }
        }

        public class OPActivityFightEndRes : LJDtOperationParam
        {
            public LJNetResActivityFightEnd Res { get; set; }
        }

        public class OPBeginRes : LJDtOperationParam
        {
            public LJNetResPVEFightPrepare Res { get; set; }
        }

        /// <summary>
        /// Unlike the other result types, this carries the outcome directly, as a war result plus a
        /// star count, rather than a network response.
        /// </summary>
        public class OPEndRes : LJDtOperationParam
        {
            public LJWarResult WarResult { get; set; }

            public byte StarCount { get; set; }
        }

        public class QPActivityFightBegin : LJDtQueryParam
        {
            /// <summary>
            /// Plain public fields rather than properties; QPBegin carries the same pair.
            /// </summary>
            public int Props1Id;
            public int Props2Id;

            public QPActivityFightBegin()
            {
            }

            public List<int> HeroIds { get; set; }

            public List<LJPveFriend> Friends { get; set; }

            /// <summary>
            /// The fight type enum comes from LJDtEveryDayFight, which ties activity fights to that
            /// class's categories.
            /// </summary>
            public LJDtEveryDayFight.FightType FightType { get; set; }

            public int Level { get; set; }

            public ushort MapId { get; set; }

            public ushort MissionId { get; set; }
        }

        public class QPBegin : LJDtQueryParam
        {
            public int Props1Id;
            public int Props2Id;

            public QPBegin()
            {
            }

            public List<int> HeroIds { get; set; }

            public List<LJPveFriend> Friends { get; set; }

            public ushort MapId { get; set; }

            public ushort MissionId { get; set; }
        }

        /// <summary>
        /// End-of-fight query: parallel lists describing the recorded battle inputs and the final
        /// hero and monster energy and health, plus whether the fight timed out and which prop
        /// positions were used.
        /// </summary>
        public class QPEnd : LJDtQueryParam
        {
            public QPEnd()
            {
            }

            public List<bool> CanBorn { get; set; }

            public List<Dictionary<ushort, int>> ClickDropItemInput { get; set; }

            public List<Dictionary<ushort, int>> ClickItemInput { get; set; }

            public bool IsTimeOut { get; set; }

            public List<List<ushort>> AutoBattleInput { get; set; }

            public List<int> Damage { get; set; }

            public List<System.Collections.Generic.Dictionary<ushort, byte>> FireSkillInput { get; set; }

            public List<bool> HeroRebirth { get; set; }

            public List<ushort> HeroEp { get; set; }

            public List<int> HeroHp { get; set; }

            public List<ushort> HeroIndex { get; set; }

            public List<ushort> MonsterEp { get; set; }

            public List<int> MonsterHp { get; set; }

            public List<ushort> MonsterIndex { get; set; }

            public byte StarCount { get; set; }

            public bool UsePos1 { get; set; }

            public bool UsePos2 { get; set; }
        }

        /// <summary>
        /// Activity variant of QPEnd: it adds per-side total damage lists, FightType and Level, and
        /// has no CanBorn or Damage lists.
        /// </summary>
        public class QPActivityFightEnd : LJDtQueryParam
        {
            public QPActivityFightEnd()
            {
            }

            public List<bool> HeroRebirth { get; set; }

            public List<Dictionary<ushort, int>> ClickDropItemInput { get; set; }

            public List<Dictionary<ushort, int>> ClickItemInput { get; set; }

            public bool IsTimeOut { get; set; }

            public List<List<ushort>> AutoBattleInput { get; set; }

            public List<System.Collections.Generic.Dictionary<ushort, byte>> FireSkillInput { get; set; }

            public List<int> HeroHp { get; set; }

            public List<ushort> HeroEp { get; set; }

            public List<ushort> HeroIndex { get; set; }

            public List<int> MonsterHp { get; set; }

            public List<ushort> MonsterIndex { get; set; }

            public List<int> HeroTotalDemages { get; set; }

            public List<ushort> MonsterEp { get; set; }

            public List<int> MonsterTotalDemages { get; set; }

            public byte StarCount { get; set; }

            public bool UsePos1 { get; set; }

            public bool UsePos2 { get; set; }

            public LJDtEveryDayFight.FightType FightType { get; set; }

            public int Level { get; set; }
        }
    }
}
