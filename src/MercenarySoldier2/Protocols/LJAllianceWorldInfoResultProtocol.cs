/*
 * Data shapes behind the alliance world status result and its records.
 * LJAllianceWorldInfoResultProtocol reports the current State plus one block each for the enroll,
 * match and fight stages. The fight block holds both sides' LJPlayerInfo lists, and each player
 * carries state, lineup strings and donated items keyed by string slot. LJPlayerInfoEx wraps a
 * player and, through AnalyzeItem, regroups item slots "0" to "3" into two paired use-item
 * entries. The file also defines fight records with a Clone copy, replay steps, and small player
 * and donation summaries that other results reuse.
 */
using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
	public class LJAllianceWorldInfoEnroll
	{
        /// <summary>
        ///  是否已请求报名
        /// </summary>
		public bool IsRequest { get; set; }
        /// <summary>
        /// 请求报名数量
        /// </summary>
        public int RequestNum { get; set; }
        /// <summary>
        /// 报名数量
        /// </summary>
		public int EnrollNum { get; set; }
    }

	public class LJAllianceWorldInfoMatch
	{
        /// <summary>
        /// 参战英雄数量
        /// </summary>
        public int FightNum { get; set; }
		public DateTime MatchTime { get; set; }
        /// <summary>
        /// 匹配次数
        /// </summary>
		public int MatchTimes { get; set; }
	}

	/// <summary>
	/// One fight entry as sent in alliance world fight record lists, describing the acting player
	/// and the defender together with the star and honour outcome.
	/// </summary>
	public class LJFightRecord
	{
		/// <summary>
		/// 记录ID
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// 玩家ID
		/// </summary>
		public string CharId { get; set; }

		/// <summary>
		/// 玩家名称
		/// </summary>
		public string CharName { get; set; }

		/// <summary>
		/// 玩家等级
		/// </summary>
		public int CharRank { get; set; }

        /// <summary>
		/// 是否是玩家进攻
		/// </summary>
        public bool IsAttack { get; set; }

        /// <summary>
        /// 玩家职位
        /// </summary>
        public LJAllianceJobType JobType { get; set; }

		/// <summary>
		/// 防守者ID
		/// </summary>
		public string DefenderId { get; set; }

		/// <summary>
		/// 防守者名称
		/// </summary>
		public string DefenderName { get; set; }

		/// <summary>
		/// 防守者等级
		/// </summary>
		public int DefenderRank { get; set; }

		/// <summary>
		/// 进攻时间
		/// </summary>
		public DateTime AttackTime { get; set; }

        /// <summary>
        /// 中心时间
        /// </summary>
        public DateTime CenterAttackTime { get; set; }

        /// <summary>
        /// 星级
        /// </summary>
		public int Star { get; set; }

        /// <summary>
        /// 荣誉
        /// </summary>
        public int Honour { get; set; }

		/// <summary>
		/// Builds a new record by copying each of the thirteen properties one by one; a property
		/// added to the class must also be added here, or clones leave it at its default.
		/// </summary>
		public LJFightRecord Clone()
		{
			// String properties end up referencing the same instances as the source, which is
			// harmless because strings are immutable.
			return new LJFightRecord()
			{
				Id = Id,
				CharId = CharId,
				CharName = CharName,
				CharRank = CharRank,
				IsAttack = IsAttack,
                JobType = JobType,
                DefenderId = DefenderId,
				DefenderName = DefenderName,
				DefenderRank = DefenderRank,
                AttackTime = AttackTime,
                CenterAttackTime = CenterAttackTime,
                Star = Star,
                Honour = Honour
            };
		}
	}

	/// <summary>
	/// One step of a replay: attacker and defender fighters as encoded strings plus an operation
	/// message.
	/// </summary>
	public class LJFightInfo
	{
		public string AttackerWarChar { get; set; }
		public string DefenderWarChar { get; set; }
		public string OperateMsg { get; set; }
	}

	/// <summary>
	/// A replay is the RandomSeed plus the ordered FightInfos list; nothing here initializes the
	/// list, so it stays null until assigned.
	/// </summary>
	public class LJFightReplay
	{
		public int RandomSeed { get; set; }

		public List<LJFightInfo> FightInfos { get; set; }
	}

    /// <summary>
    /// Per-player live state in the fight stage, sent in lists by the player state info result.
    /// </summary>
    public class LJPlayerStateInfo
    {
        /// <summary>
        ///  玩家ID
        /// </summary>
        public string CharId { get; set; }
        /// <summary>
        /// 获得的星数
        /// </summary>
        public int Star { get; set; }
        /// <summary>
        /// 是否正在战斗
        /// </summary>
        public bool IsFighting { get; set; }
        /// <summary>
        /// 攻击者ID
        /// </summary>
        public string AttackerCharId { get; set; }
        /// <summary>
        /// 挑战次数
        /// </summary>
        public int FightTimes { get; set; }
    }

    /// <summary>
    /// One donated item: item ID, donor CharId and honour. LJPlayerInfo.Items stores these by
    /// string slot key, and AnalyzeItem reads them from there.
    /// </summary>
    public class LJDonateItem
    {
        public int ItemId { get; set; }
        public string CharId { get; set; }
        public int Honour { get; set; }
    }

    /// <summary>
    /// Minimal player identity and display data, used by the donation summaries below; Level is a
    /// short, not an int.
    /// </summary>
    public class LJPlayerBaseInfo
    {
        public string CharId { get; set; }
        public string Name { get; set; }
        public int LogoId { get; set; }
        public short Level { get; set; }
        public LJVipRankEnum VipRank { get; set; }
    }

    /// <summary>
    /// Donation totals for one player: who donated, how many items and how much honour. These are
    /// the values of LJAllianceWorldRecord.DonateItems.
    /// </summary>
    public class LJDonateItemInfo
    {
        public LJPlayerBaseInfo PlayerInfo {get;set;}

        public int ItemNum { get; set; }

        public int Honours { get; set; }
    }

	/// <summary>
	/// A fighter's alliance world data: identity, rewards, stars, fight values, live state, lineup
	/// strings and donated item slots.
	/// </summary>
	public class LJPlayerInfo
	{
        /// <summary>
        /// Starts both collections empty, so that AnalyzeItem can call TryGetValue on Items;
        /// StateInfo is left null until assigned.
        /// </summary>
        public LJPlayerInfo()
        {
            WarCharInfos = new List<string>();
            Items = new Dictionary<string, LJDonateItem>();
        }

        /// <summary>
        ///  玩家ID
        /// </summary>
        public string CharId { get; set; }

        /// <summary>
        ///  玩家名称
        /// </summary>
        public string CharName { get; set; }

        /// <summary>
        /// 获得的荣誉值
        /// </summary>
        public int Reward { get; set; }
        /// <summary>
        /// 获得的星数
        /// </summary>
        public int Stars { get; set; }
        /// <summary>
        /// 战力值
        /// </summary>
        public int FightValue { get; set; }
        /// <summary>
        /// 前十战力
        /// </summary>
        public int FightValue10 { get; set; }

        /// <summary>
        /// 玩家状态信息
        /// </summary>
        public LJPlayerStateInfo StateInfo { get; set; }

        public List<string> WarCharInfos { get; set; }
        /// <summary>
        /// Item slots keyed by slot number written as text; AnalyzeItem reads the keys "0" through
        /// "3".
        /// </summary>
        public Dictionary<string, LJDonateItem> Items { get; set; }
	}

    /// <summary>
    /// Wraps an LJPlayerInfo with attribute values, technology levels, a rank and use-item pairs
    /// derived from its item slots.
    /// </summary>
    public class LJPlayerInfoEx
    {
        /// <summary>
        /// Creates the three collections but not PlayerInfo, which must be set before AnalyzeItem
        /// runs, or that call throws NullReferenceException.
        /// </summary>
        public LJPlayerInfoEx()
        {
            AttrValues = new Dictionary<LJAttrTypeEnum, float>();
            Technology = new Dictionary<string, int>();
            UseItems = new List<LJUseItem>();
        }
        public LJPlayerInfo PlayerInfo {get;set;}
        public Dictionary<LJAttrTypeEnum, float> AttrValues { get; set; }
        public Dictionary<string, int> Technology { get; set; }
        public List<LJUseItem> UseItems { get; set; }

        public int Rank { get; set; }
        /// <summary>
        /// Rebuilds UseItems by pairing item slots. Keys "0" and "1" fill the first entry's ItemId1
        /// and ItemId2, and keys "2" and "3" fill the second. The result always has exactly two
        /// entries, and a missing key leaves that field at LJUseItem's default.
        /// </summary>
        public void AnalyzeItem()
        {
            // Clearing first stops repeated calls from piling up entries.
            UseItems.Clear();
            // The loop has no increment clause: index advances inside the two lookups below by 2
            // per pass, so passes run with index 0 and then 2, and the loop stops at 4.
            for (int index = 0; index < 4; )
            {
                LJUseItem use = new LJUseItem();
                LJDonateItem item;
                // index++ is evaluated while the argument is built, before TryGetValue runs, so it
                // advances even when the key is missing; on the first pass this looks up "0" and
                // leaves index at 1.
                if (PlayerInfo.Items.TryGetValue(index++.ToString(), out item))
                {
                    use.ItemId1 = item.ItemId;
                }
                // Looks up the odd slot, "1" or "3", and leaves index at 2 or 4.
                if (PlayerInfo.Items.TryGetValue(index++.ToString(), out item))
                {
                    use.ItemId2 = item.ItemId;
                }
                // An entry is added even when both lookups failed.
                UseItems.Add(use);
            }
        }
    }


    /// <summary>
    /// Fight-stage block: an end time, an alliance name and logo, and player lists for both sides;
    /// unlike LJPlayerInfo's collections, these lists are not initialized here.
    /// </summary>
    public class LJAllianceWorldInfoFight
    {
        public DateTime EndTime { get; set; }

        public string AllianceName { get; set; }

        public int AllianceLogo { get; set; }

        public List<LJPlayerInfo> PlayerInfos { get; set; }

        public List<LJPlayerInfo> EnemyPlayerInfos { get; set; }
    }

    /// <summary>
    /// Alliance world status result: State names the current stage, and Enroll, Match and Fight
    /// hold the details for each stage.
    /// </summary>
    public class LJAllianceWorldInfoResultProtocol : LJClientReicveProtocolBase
    {      
        /// <summary>
        ///  当前状态
        /// </summary>
        public LJAllianceWorldStateTypeEnum State { get; set; }
        /// <summary>
        /// 报名阶段信息
        /// </summary>
        public LJAllianceWorldInfoEnroll Enroll { get; set; }
        /// <summary>
        /// 匹配阶段信息
        /// </summary>
        public LJAllianceWorldInfoMatch Match { get; set; }
        /// <summary>
        /// 战斗阶段信息
        /// </summary>
        public LJAllianceWorldInfoFight Fight { get; set; }
    }
}
