using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// Per-unit battle state that player heroes and monsters share.
	/// </summary>
	public class LJParseHeroBase
	{
		/// <summary>
		/// Id
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// 当前血量
		/// </summary>
		public int CurHealth { get; set; }
		/// <summary>
		/// 当前怒气
		/// </summary>
		public int CurEnergy { get; set; }
		/// <summary>
		/// 是否重生
		/// </summary>
		public bool IsReborn { get; set; }
		/// <summary>
		/// 战斗力
		/// </summary>
		public int FightValue { get; set; }
		/// <summary>
		/// 是否为陪战
		/// </summary>
		public bool IsSub { get; set; }
	}

	/// <summary>
	/// Summary of a player's character as carried in battle snapshots.
	/// </summary>
	public class LJParseChar
	{
		/// <summary>
		/// 玩家id
		/// </summary>
		public string CharId { get; set; }
		/// <summary>
		/// 角色名称
		/// </summary>
		public string CharName { get; set; }
		/// <summary>
		/// 登录账号等级
		/// </summary>
		public short Level { get; set; }
		/// <summary>
		/// 战斗力
		/// </summary>
		public int FighteValue { get; set; }
		/// <summary>
		/// 生成碎片的索引，合并到结构里，减小数据量
		/// </summary>
		public byte FragIndex { get; set; }
		/// <summary>
		/// 别称, 如果未加军团，则为空字符串
		/// </summary>
		public string Alliance { get; set; }
		/// <summary>
		/// VIP等级
		/// </summary>
		public int VipRank { get; set; }
		/// <summary>
		/// 头像
		/// </summary>
		public int Icon { get; set; }
	}

	/// <summary>
	/// A player hero in a snapshot, adding growth and exclusive gear to the base battle state.
	/// </summary>
	public class LJParseHero : LJParseHeroBase
	{
		/// <summary>
		/// 星级
		/// </summary>
		public LJStarEnum Star { get; set; }
		/// <summary>
		/// 品质
		/// </summary>
		public LJQualityEnum Quality { get; set; }
		/// <summary>
		/// 等级
		/// </summary>
		public short Level { get; set; }
		/// <summary>
		/// 改变了首次经历后的层数
		/// </summary>
		public ushort StartFloor { get; set; }
		/// <summary>
		/// 独有装备
		/// </summary>
		public LJEquipmentEnum ExclusiveEquip { get; set; }
		/// <summary>
		/// Star level of the exclusive equipment in ExclusiveEquip.
		/// </summary>
		public byte ExclusiveEquipStar { get; set; }
	}

	/// <summary>
	/// One equipped item on a hero, keyed by its wear position.
	/// </summary>
	public class LJParseHeroEquip
	{
		/// <summary>
		/// 穿戴位置
		/// </summary>
		public LJEquipmentPositionEnum Pos { get; set; }
		/// <summary>
		/// 装备Id
		/// </summary>
		public int EquipId { get; set; }
		/// <summary>
		/// 装备升级经验
		/// </summary>
		public int Exp { get; set; }
	}

	/// <summary>
	/// Level of one skill, stored under its skill type.
	/// </summary>
	public class LJParseSkill
	{
		public LJSkillTypeEnum SkillType { get; set; }
		public short Level { get; set; }
	}

	/// <summary>
	/// Details shared by the hero detail variants, keyed to the hero config entry.
	/// </summary>
	public class LJParseHeroDetailBase
	{
		/// <summary>
		/// 配置表Id
		/// </summary>
		public int ConfigId { get; set; }
		/// <summary>
		/// 技能数据(<技能类型，技能等级>)
		/// </summary>
		public Dictionary<LJSkillTypeEnum, LJParseSkill> Skills { get; set; }
		/// <summary>
		/// buffId,buff生效此时
		/// </summary>
		public Dictionary<int, int> Buffs { get; set; }
	}

	public class LJParseHeroDetail : LJParseHeroDetailBase
	{
		/// <summary>
		/// 装备(<装备pos, 装备物品Id>)
		/// </summary>
		public Dictionary<LJEquipmentPositionEnum, LJParseHeroEquip> Equips { get; set; }
	}

	/// <summary>
	/// Hero detail that carries computed attribute values in place of equipment.
	/// </summary>
	public class LJParseHeroAttrDetail : LJParseHeroDetailBase
	{
		/// <summary>
		/// Attribute values as a flat array; the index meaning is defined elsewhere.
		/// </summary>
		public float[] Attrs { get; set; }
	}

	/// <summary>
	/// Defender data for a mission NPC side, with its fragment index.
	/// </summary>
	public class LJParseNpc
	{
		public int MissionId { get; set; }
		public byte FragIndex { get; set; }
	}

	public class LJParseMonster : LJParseHeroBase
	{
	}

	/// <summary>
	/// Root of the war-side snapshots; Version and CharType travel with every side.
	/// </summary>
	public abstract class LJParseWarBase
	{
		protected LJParseWarBase()
		{
		}
		public int Version { get; set; }
		public LJCharType CharType { get; set; }
	}

	/// <summary>
	/// Player side of a battle, holding the character, its two-slot items and its heroes.
	/// </summary>
	public class LJParsePlayer : LJParseWarBase
	{
		public LJParseChar Player { get; set; }
		public LJUseItem UserItem { get; set; }
		public List<LJParseHero> Heroes { get; set; }
		public List<LJParseHeroDetailBase> HeroDetails { get; set; }
	}

	/// <summary>
	/// 解析玩家属性加成数据
	/// </summary>
	public class LJParseAttrHeroPlayer : LJParsePlayer
	{
	}

	/// <summary>
	/// NPC side of a battle, holding mission data and its monsters in place of heroes.
	/// </summary>
	public class LJParseNpcPlayer : LJParseWarBase
	{
		public LJParseNpc Player { get; set; }
		public List<LJParseMonster> Monsters { get; set; }
	}

	/// <summary>
	/// Two-slot item pair; slot 1 is left and slot 2 is right, and a value of 0 or below counts as
	/// empty for Any.
	/// </summary>
	public class LJUseItem
	{
		/// <summary>
		/// 表示位置，left 1, right 2
		/// </summary>
        public int ItemId1 { get; set; }
		/// <summary>
		/// Right-hand item, slot 2.
		/// </summary>
		public int ItemId2 { get; set; }

		public string Serializable()
		{
			// Empty pairs become an empty string, so Parse reads them back as null, not as a zero
			// pair. For example (3, 0) gives "3|0".
			if (Any())
			{
				return ItemId1 + "|" + ItemId2;
			}

			return string.Empty;
		}

		/// <summary>
		/// True when at least one slot holds a positive id. Negative ids count as empty here.
		/// </summary>
		public bool Any()
		{
			if (ItemId1 > 0 || ItemId2 > 0)
			{
				return true;
			}

			return false;
		}

		public int[] ConvertToArray()
		{
			// Returns null rather than an array when both slots are empty, so callers must check
			// for null.
			if (Any() == false)
			{
				return null;
			}

			return new int[]{ItemId1, ItemId2};
		}

		/// <summary>
		/// 设置位置数据
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Set(int pos, int item)
		{
			// Only positions 1 and 2 are valid; any other position changes nothing and returns
			// false.
			switch (pos)
			{
				case 1:

					ItemId1 = item;
					break;

				case 2:

					ItemId2 = item;

					break;

				default:

					return false;
			}

			return true;
		}

		/// <summary>
		/// 指定的位置是否有对应的数据
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public bool Exists(int pos)
		{
			// Uses >= 0, so a slot holding 0 counts as existing here even though Any treats 0 as
			// empty.
			switch (pos)
			{
				case 1:

					return ItemId1 >= 0;

				case 2:

					return ItemId2 >= 0;

				default:

					return false;
			}
		}

		public static bool Check(int pos)
		{
			// Same 1..2 range that Set and Exists accept.
			if (pos < 1 || pos > 2)
			{
				//无法解析
				return false;
			}

			return true;
		}

		public static LJUseItem Parse(string info)
		{
			// A null or empty string gives null, matching what Serializable writes for an empty
			// pair.
			if (string.IsNullOrEmpty(info))
			{
				return null;
			}

			LJUseItem item = new LJUseItem();

			var infos = info.Split('|');

			// Split always returns at least one element, so slot 1 is always assigned.
			if (infos.Length >= 1)
			{
				int result;
				// Text that does not parse leaves result at 0, so "x|5" gives (0, 5) with no
				// error.
				int.TryParse(infos[0], out result);

				item.ItemId1 = result;
			}

			// Fields after the second are ignored, and "7" alone gives (7, 0).
			if (infos.Length >= 2)
			{
				int result;
				int.TryParse(infos[1], out result);

				item.ItemId2 = result;
			}

			return item;
		}
	}
}
