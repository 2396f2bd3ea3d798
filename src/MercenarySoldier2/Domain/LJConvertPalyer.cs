/*
 * Turns the already split fields of a text record for one side of a battle into parse objects. The
 * result is either a player with a character, main and sub heroes and per-hero details, or an NPC
 * or monster team with its monsters. Parse reads the character type from field 1 and sends the
 * fields to ParsePlayer or ParseNpcPlayer. Those methods split sub-fields on '@', '&', ',' and '|'
 * and pass each piece to a virtual per-item parser. Versioned subclasses override those item
 * parsers to read extra fields, swap the player object through CreateParsePlayer, or read an extra
 * used-item field. In the V3 branch, DeserializeForParseWarbase turns parsed heroes and their
 * attribute arrays into war living objects keyed by config id.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.MercenarySoldier2.Domain
{
	/// <summary>
	/// Base record format. For a player the fields are version, type, character, heroes and hero
	/// details at indexes 0 to 4. For an NPC side they are version, type, npc and monsters at
	/// indexes 0 to 3.
	/// </summary>
	public class LJDefaultConvertPalyer : LJStringConvertPlayer
	{
		public LJDefaultConvertPalyer() : base()
		{
				
		}
		
		public override LJParseWarBase Parse(string[] parts)
		{
			// Field 1 is indexed before any check, so parts must be non-null and hold at least two
			// entries even when the record is malformed.
			LJCharType type = StrConvert<LJCharType>(parts[1]);
			if(type == LJCharType.Player)
			{
				return ParsePlayer(parts);
			}
			else if(type == LJCharType.Npc || type == LJCharType.MonsterTeam)
			{
				LJParseWarBase parseBase = ParseNpcPlayer(parts);
				// ParseNpcPlayer reads the type field but never stores it, so this assignment is
				// what tells an Npc result from a MonsterTeam result.
				parseBase.CharType = type;
				return parseBase;
			}
			
			// Any character type other than Player, Npc or MonsterTeam yields null rather than an
			// exception.
			return null;
		}
		
		/// <summary>
		/// Returns null for null or empty parts. Otherwise it indexes parts[0] through parts[4]
		/// unconditionally, so a player record needs at least five fields.
		/// </summary>
		protected override LJParseWarBase ParsePlayer(string[] parts)
		{
			if(parts == null || parts.Length == 0)
			{
				return null;
			}
			
			LJParseWarBase player = CreateParsePlayer();
			// No null check follows this cast, so any override of CreateParsePlayer must return an
			// LJParsePlayer; anything else fails on the next assignment.
			LJParsePlayer parsePlayer = player as LJParsePlayer;
			int version = StrConvert<int>(parts[0]);
			parsePlayer.Version = version;
			string type = parts[1];
			parsePlayer.CharType = StrConvert<LJCharType>(type);
			string charPara = parts[2];
			string herosPara = parts[3];
		    string heroDetailPara = parts[4];

			LJParseChar pc = ParseChar(charPara);
			parsePlayer.Player = pc;
			// The hero field holds '&'-separated main heroes, optionally followed by '@' and
			// '&'-separated sub heroes. For example, "a&b@c" gives main heroes a and b and sub
			// hero c with IsSub set. Sub heroes are read only when exactly one '@' is present;
			// with two or more, only the text before the first '@' is used.
			if(!string.IsNullOrEmpty(herosPara))
			{
				// The list is created whenever the field is non-empty, so it can end up empty if
				// every entry fails to parse. Heroes stays null only when the field itself is
				// empty.
				parsePlayer.Heroes = new List<LJParseHero>();
				string[] ps = herosPara.Split('@');
				string[]  heros =  ps[0].Split('&');
				foreach(string hero in heros)
				{
					LJParseHero ph = ParseHero(hero);
					if(ph == null)
					{
						continue;
					}
					parsePlayer.Heroes.Add(ph);
				}
			 	// Sub heroes are appended after all main heroes, so list order is mains first and
			 	// IsSub is the only thing telling the two groups apart.
			 	if(ps.Length == 2)
				{
					heros =  ps[1].Split('&');
					foreach(string hero in heros)
					{
						LJParseHero ph = ParseHero(hero);
						if(ph == null)
						{
							continue;
						}
						ph.IsSub = true;
						parsePlayer.Heroes.Add(ph);
					}
				}
			}
			
			if(!string.IsNullOrEmpty(heroDetailPara))
			{
				parsePlayer.HeroDetails = new List<LJParseHeroDetailBase>();
				// Details are '&'-separated, and empty or unparseable entries are dropped without
				// affecting the rest.
				string[] paras = heroDetailPara.Split('&');
				foreach(string p in paras)
				{
                    if (string.IsNullOrEmpty(p))
                        continue;
					LJParseHeroDetailBase detail = ParseHeroDetail(p);
					if(detail == null)
					{
						continue;
					}
					parsePlayer.HeroDetails.Add(detail);
				}
			}
			
			return parsePlayer;
			
		}

		protected override LJParseWarBase CreateParsePlayer()
		{
			return new LJParsePlayer();
		}

		
		/// <summary>
		/// Reads the mission and fragment from field 2 and '&amp;'-separated monsters from field 3.
		/// A record needs at least four fields.
		/// </summary>
		protected override LJParseWarBase ParseNpcPlayer(string[] parts)
		{
			if(parts == null || parts.Length == 0)
			{
				return null;
			}
			LJParseNpcPlayer parseNpcPlayer = new LJParseNpcPlayer();
			int version = StrConvert<int>(parts[0]);
			parseNpcPlayer.Version = version;
			string type = parts[1];
			string npcPara = parts[2];
			string monsterPara = parts[3];
			parseNpcPlayer.Player = ParseNpc(npcPara);
			if(!string.IsNullOrEmpty(monsterPara))
			{
				parseNpcPlayer.Monsters = new List<LJParseMonster>();
				string[] mons = monsterPara.Split('&');
				foreach(string mon in mons)
				{
					LJParseMonster m = ParseMonster(mon);
					if(m == null)
					{
						continue;
					}
					parseNpcPlayer.Monsters.Add(m);
				}
			}
			return parseNpcPlayer;
		}
		
		/// <summary>
		/// Base hero format is id|star|quality|level|health|energy with an optional seventh floor
		/// field. "101|3|2|40|900|50" gives floor 0, and "101|3|2|40|900|50|2" gives floor 2. The
		/// floor is read only when there are exactly seven fields, so any other count leaves it 0.
		/// Fewer than six fields throws IndexOutOfRangeException.
		/// </summary>
		protected virtual LJParseHero ParseHero(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
					return null;
			}
		
			string[] paras = para.Split('|');
			int id =  StrConvert<int>(paras[0]);
			LJStarEnum star = StrConvert<LJStarEnum>(paras[1]);
			LJQualityEnum quality = StrConvert<LJQualityEnum>(paras[2]);
			short level = StrConvert<short>(paras[3]);
			int curHealth = StrConvert<int>(paras[4]);
			int curEnergy = StrConvert<int>(paras[5]);
			ushort floor = 0;
            if (paras.Length == 7)
            {
			    floor = StrConvert<ushort>(paras[6]);
            }
			LJParseHero hero = new LJParseHero(){Id = id, CurHealth = curHealth, CurEnergy = curEnergy, Level = level,  Quality = quality, Star = star,StartFloor = floor};
			return hero;
		}
		
		/// <summary>
		/// Format is id|name|level|fightValue|fragIndex. The id and name are kept as raw strings,
		/// and the remaining three fields are converted.
		/// </summary>
		protected virtual LJParseChar ParseChar(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
					return null;
			}
			
			string[] paras = para.Split('|');
			LJParseChar pc = new LJParseChar(){CharId=paras[0],
				CharName=paras[1], 
				Level = StrConvert<short>(paras[2]), 
				FighteValue = StrConvert<int>(paras[3])};
			pc.FragIndex = StrConvert<byte>(paras[4]);
			return pc;
		}

        /// <summary>
        /// Format is configId@equips@skills, where equips are ','-separated pos|equipId|exp and
        /// skills are ','-separated type|level. For example, "7@1|55|0,1|60|10@2|3" yields config
        /// 7, position 1 holding equip 60 because the later entry overwrites the earlier one, and
        /// skill type 2 at level 3. Missing trailing sections leave Equips or Skills null.
        /// </summary>
        protected virtual LJParseHeroDetailBase ParseHeroDetail(string para)
		{
            if (string.IsNullOrEmpty(para))
			{
				return null;
			}

            LJParseHeroDetail details = new LJParseHeroDetail();
            string[] ds = para.Split('@');
            details.ConfigId = StrConvert<int>(ds[0]);
            if (ds.Length > 1)
            {
                string equipPart = ds[1];
                if (!string.IsNullOrEmpty(equipPart))
                {
                    details.Equips = new Dictionary<LJEquipmentPositionEnum, LJParseHeroEquip>();
                    string[] equips = equipPart.Split(',');
                    foreach (string equip in equips)
                    {
                        LJParseHeroEquip parseHeroEquip = ParseHeroEquip(equip);
                        // Entries with an EquipId of zero or below are dropped, which is how an
                        // empty slot can be written without being stored.
                        if (parseHeroEquip == null || parseHeroEquip.EquipId <= 0)
                            continue;
                        details.Equips[parseHeroEquip.Pos] = parseHeroEquip;
                    }
                }

            }

            if (ds.Length > 2)
            {
                string skillPart = ds[2];
                if (!string.IsNullOrEmpty(skillPart))
                {
                    details.Skills = new Dictionary<LJSkillTypeEnum, LJParseSkill>();
                    string[] skills = skillPart.Split(',');
                    foreach (string skill in skills)
                    {
                        LJParseSkill parseSkill = ParseHeroSkill(skill);
                        if (parseSkill == null)
                            continue;
                        details.Skills[parseSkill.SkillType] = parseSkill;
                    }
                }
            }

            return details;
		}

        /// <summary>
        /// Needs three '|' fields: position, equipment id and experience.
        /// </summary>
        protected virtual LJParseHeroEquip ParseHeroEquip(string para)
        {
            if (string.IsNullOrEmpty(para))
                return null;
            LJParseHeroEquip equip = new LJParseHeroEquip();
            string[] equips = para.Split('|');
            equip.Pos = StrConvert<LJEquipmentPositionEnum>(equips[0]);
            equip.EquipId = StrConvert<int>(equips[1]);
            equip.Exp = StrConvert<int>(equips[2]);
            return equip;
        }

        /// <summary>
        /// Needs two '|' fields: skill type and level. Later skills of the same type replace
        /// earlier ones in the caller's dictionary.
        /// </summary>
        protected virtual LJParseSkill ParseHeroSkill(string para)
        {
            if (string.IsNullOrEmpty(para))
                return null;
            LJParseSkill skill = new LJParseSkill();
            string[] skills = para.Split('|');
            skill.SkillType = StrConvert<LJSkillTypeEnum>(skills[0]);
            skill.Level = StrConvert<short>(skills[1]);
            return skill;
        }

        /// <summary>
        /// The base format builds no living objects; only the V3 branch overrides this to produce a
        /// hero map.
        /// </summary>
        protected override Dictionary<int, LJGameLivingAbstarct> DeserializeForParseWarbase(LJParseWarBase parsePlayer)
		{
            return null;
		}
		
		/// <summary>
		/// Format is missionId|fragIndex.
		/// </summary>
		protected virtual LJParseNpc ParseNpc(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
				return null;
			}
			LJParseNpc parseNpc = new LJParseNpc();
			string[] player = para.Split('|');
			int missionId = StrConvert<int>(player[0]);
			byte fragIndex = StrConvert<byte>(player[1]);
			parseNpc.MissionId = missionId;
			parseNpc.FragIndex = fragIndex;
			return parseNpc;
		}
		
		
		/// <summary>
		/// Base monster format is id|health|energy; extra fields are ignored.
		/// </summary>
		protected virtual LJParseMonster ParseMonster(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
				return null;
			}
			LJParseMonster pm = new LJParseMonster();
			string[] ms = para.Split('|');
			int monsterId = StrConvert<int>(ms[0]);
			int hp = StrConvert<int>(ms[1]);
			int energyPoint = StrConvert<int>(ms[2]);
			pm.CurHealth = hp;
			pm.CurEnergy = energyPoint;
			pm.Id = monsterId;
			
			return pm;
		}
	}
	
	/// <summary>
	/// Version 1 makes the hero record nine fields: the floor becomes mandatory, followed by an
	/// exclusive equipment value and its star. Everything else is inherited unchanged from the base
	/// format.
	/// </summary>
	public class LJConvertPalyerForV1 :LJDefaultConvertPalyer
	{
		public LJConvertPalyerForV1() : base()
		{
				
		}
		
		/// <summary>
		/// Every hero needs at least nine '|' fields here. A seven-field base record throws
		/// IndexOutOfRangeException instead of defaulting the floor.
		/// </summary>
		protected override LJParseHero ParseHero(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
					return null;
			}
		
			string[] paras = para.Split('|');
			int id =  StrConvert<int>(paras[0]);
			LJStarEnum star = StrConvert<LJStarEnum>(paras[1]);
			LJQualityEnum quality = StrConvert<LJQualityEnum>(paras[2]);
			short level = StrConvert<short>(paras[3]);
			int curHealth = StrConvert<int>(paras[4]);
			int curEnergy = StrConvert<int>(paras[5]);
			ushort floor = StrConvert<ushort>(paras[6]);
			LJEquipmentEnum equip = StrConvert<LJEquipmentEnum>(paras[7]);
			byte equipStar = StrConvert<byte>(paras[8]);
			LJParseHero hero = new LJParseHero(){Id = id, CurHealth = curHealth, CurEnergy = curEnergy, Level = level,  
				Quality = quality, Star = star,StartFloor = floor,
				ExclusiveEquip = equip,ExclusiveEquipStar = equipStar};
			return hero;
		}
	}
	
	/// <summary>
	/// Version 2 adds a tenth hero field and a fourth monster field, both read as the reborn flag.
	/// </summary>
	public class LJConvertPalyerForV2 :LJConvertPalyerForV1
	{
		public LJConvertPalyerForV2() : base()
		{
				
		}
		
		protected override LJParseHero ParseHero(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
					return null;
			}
		
			string[] paras = para.Split('|');
			int id =  StrConvert<int>(paras[0]);
			LJStarEnum star = StrConvert<LJStarEnum>(paras[1]);
			LJQualityEnum quality = StrConvert<LJQualityEnum>(paras[2]);
			short level = StrConvert<short>(paras[3]);
			int curHealth = StrConvert<int>(paras[4]);
			int curEnergy = StrConvert<int>(paras[5]);
			ushort floor = StrConvert<ushort>(paras[6]);
			LJEquipmentEnum equip = StrConvert<LJEquipmentEnum>(paras[7]);
			byte equipStar = StrConvert<byte>(paras[8]);
			bool isReborn = StrConvert<bool>(paras[9]);
			LJParseHero hero = new LJParseHero(){Id = id, CurHealth = curHealth, CurEnergy = curEnergy, Level = level,  
				Quality = quality, Star = star,StartFloor = floor,
				ExclusiveEquip = equip,ExclusiveEquipStar = equipStar, IsReborn = isReborn};
			return hero;
		}
		
		protected override LJParseMonster ParseMonster(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
				return null;
			}
			LJParseMonster pm = new LJParseMonster();
			string[] ms = para.Split('|');
			int monsterId = StrConvert<int>(ms[0]);
			int hp = StrConvert<int>(ms[1]);
			int energyPoint = StrConvert<int>(ms[2]);
			pm.CurHealth = hp;
			pm.CurEnergy = energyPoint;
			pm.Id = monsterId;
			pm.IsReborn = StrConvert<bool>(ms[3]);
			return pm;
		}
	}
	
	/// <summary>
	/// Derives from V1, not V2, so monsters use the three-field base format while heroes still read
	/// V2's reborn flag plus an eleventh fight-value field. It also extends the character record,
	/// stores details as attribute arrays, and uses LJParseAttrHeroPlayer as the player object.
	/// </summary>
	public class LJConvertPalyerForV3 :LJConvertPalyerForV1
	{
		public LJConvertPalyerForV3() : base()
		{
				
		}
		
		protected override LJParseHero ParseHero(string para)
		{
			if(string.IsNullOrEmpty(para))
			{
					return null;
			}
		
			string[] paras = para.Split('|');
			int id =  StrConvert<int>(paras[0]);
			LJStarEnum star = StrConvert<LJStarEnum>(paras[1]);
			LJQualityEnum quality = StrConvert<LJQualityEnum>(paras[2]);
			short level = StrConvert<short>(paras[3]);
			int curHealth = StrConvert<int>(paras[4]);
			int curEnergy = StrConvert<int>(paras[5]);
			ushort floor = StrConvert<ushort>(paras[6]);
			LJEquipmentEnum equip = StrConvert<LJEquipmentEnum>(paras[7]);
			byte equipStar = StrConvert<byte>(paras[8]);
			bool isReborn = StrConvert<bool>(paras[9]);
			// The eleven fields are the V2 layout with fight value at index 10. For example,
			// "101|3|2|40|900|50|0|4|1|true|12000" gives FightValue 12000.
			LJParseHero hero = new LJParseHero(){Id = id, CurHealth = curHealth, CurEnergy = curEnergy, Level = level,  
				Quality = quality, Star = star,StartFloor = floor,
				ExclusiveEquip = equip,
				ExclusiveEquipStar = equipStar, 
				IsReborn = isReborn,
				FightValue = StrConvert<int>(paras[10])};
			return hero;
		}

        /// <summary>
        /// Adds VIP rank and icon as fields 5 and 6, so the character record needs seven '|'
        /// fields.
        /// </summary>
        protected override LJParseChar ParseChar(string para)
        {
            if (string.IsNullOrEmpty(para))
            {
                return null;
            }

            string[] paras = para.Split('|');
            LJParseChar pc = new LJParseChar()
            {
                CharId = paras[0],
                CharName = paras[1],
                Level = StrConvert<short>(paras[2]),
                FighteValue = StrConvert<int>(paras[3]),
                FragIndex = StrConvert<byte>(paras[4]),
                VipRank = StrConvert<byte>(paras[5]),
                Icon = StrConvert<int>(paras[6])
            };

            return pc;
        }

        protected override LJParseWarBase CreateParsePlayer()
        {
            // DeserializeForParseWarbase only accepts this type, so a player built by another
            // CreateParsePlayer produces no hero map.
            return new LJParseAttrHeroPlayer();
        }

        /// <summary>
        /// Format is configId@attrs@skills. The attrs are '|'-separated integers, each turned into
        /// a float through IntToFloat. int.Parse throws on any entry that is not an integer,
        /// including an empty entry from "||", so one bad value fails the whole record. This layout
        /// has no equipment section.
        /// </summary>
        protected override LJParseHeroDetailBase ParseHeroDetail(string para)
        {
            if (string.IsNullOrEmpty(para))
            {
                return null;
            }

            LJParseHeroAttrDetail details = new LJParseHeroAttrDetail();
            string[] ds = para.Split('@');
            details.ConfigId = StrConvert<int>(ds[0]);
            if (ds.Length > 1)
            {
                string attrPart = ds[1];
                if (!string.IsNullOrEmpty(attrPart))
                {
                    string[] attrs = attrPart.Split('|');
                    details.Attrs = new float[attrs.Length];
                    for (int i = 0; i < attrs.Length; i++)
                    {
                        details.Attrs[i] = IntToFloat(int.Parse(attrs[i]));
                    }

                }

            }

             if (ds.Length > 2)
             {
                 string skillPart = ds[2];
                 if (!string.IsNullOrEmpty(skillPart))
                 {
                     details.Skills = new Dictionary<LJSkillTypeEnum, LJParseSkill>();
                     string[] skills = skillPart.Split(',');
                     foreach (string skill in skills)
                     {
                         LJParseSkill parseSkill = ParseHeroSkill(skill);
                         if (parseSkill == null)
                             continue;
                         details.Skills[parseSkill.SkillType] = parseSkill;
                     }
                 }
             }
             return details;
        }

        /// <summary>
        /// Returns null when the input is null, is not an LJParseAttrHeroPlayer, or has no heroes.
        /// Otherwise it returns a map from config id to a new LJWarGameliving built from each hero,
        /// then fills each matched hero's totals from its detail's attribute array.
        /// </summary>
        protected override Dictionary<int, LJGameLivingAbstarct> DeserializeForParseWarbase(LJParseWarBase parseWarPlayer)
		{
            if (parseWarPlayer == null)
            {
                return null;
            }

            LJParseAttrHeroPlayer parsePlayer = parseWarPlayer as LJParseAttrHeroPlayer;
            if (parsePlayer == null)
            {
                return null;
            }

             Dictionary<int, LJGameLivingAbstarct> determineHeros = null;
             if (parsePlayer.Heroes != null)
             {
                 determineHeros = new Dictionary<int, LJGameLivingAbstarct>();
                 foreach (LJParseHero hero in parsePlayer.Heroes)
                 {
                     LJWarGameliving determineHero = new LJWarGameliving()
                     {
                         CurHealth = hero.CurHealth,
                         CurEnergyPoint = hero.CurEnergy,
                         ConfigId = hero.Id,
                     };
                     determineHero.CurFightValue = hero.FightValue;
                     determineHero.Quality = hero.Quality;
                     determineHero.Star = hero.Star;
                     determineHero.StarFloor = hero.StartFloor;
                     determineHero.Level = hero.Level;
                     determineHero.ExEquipmentEnum = hero.ExclusiveEquip;
                     determineHero.ExStrengthRank = (int)hero.ExclusiveEquipStar;
                     // The string Id is the config id in text form, so main and sub heroes with
                     // the same config id share an Id.
                     determineHero.Id = hero.Id.ToString();
                     determineHero.IsReborn = hero.IsReborn;
                     // Keyed by config id, so a later hero with the same config id replaces an
                     // earlier one. Because sub heroes come after main heroes in the list, a sub
                     // hero replaces a main hero it duplicates.
                     determineHeros[determineHero.ConfigId] = determineHero;
                 }
             }

             if (determineHeros != null && parsePlayer.HeroDetails != null)
             {
                 foreach (LJParseHeroDetailBase heroDetail in parsePlayer.HeroDetails)
                 {
                     // A detail that is not an attribute detail, or whose stat section was empty
                     // so that Attrs is null, is skipped.
                     LJParseHeroAttrDetail attrsHeroDetail = heroDetail as LJParseHeroAttrDetail;
                     LJGameLivingAbstarct heroAttr;
                     // A detail whose ConfigId matches no hero is skipped.
                     if (!determineHeros.TryGetValue(heroDetail.ConfigId, out heroAttr) || attrsHeroDetail == null || attrsHeroDetail.Attrs == null)
                         continue;
                     // Attribute positions are fixed: index 0 is strength through index 42 for
                     // disable attack, in the order below. Attrs therefore needs at least 43
                     // values; fewer throws IndexOutOfRangeException and extra values are ignored.
                     int index = 0;
                     heroAttr.StrengthTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.AgilityTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.IntelligenceTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.HealthTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.PhyAttactTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.PhyArmorTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.PhyCriticalTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ManaAttactTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ManaResistancesTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ManaCriticalTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.EnergyRecoveryTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.HealthRecoveryTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.AttachSpeedTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.DecPhyArmorTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.DecManaResistancesTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.SuckBloodRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.SuckBloodNumberTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.CriticalDamageTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.PhyHitTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ManaHitTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ManaDodgeTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.MoveSpeedTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.PhyDodgeTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.HealEffectTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.SpurtRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.SpurtRangeTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.EnergyExtraTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.LinkDamageRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ReflectRateTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ReflectRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockNumberTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockPhyTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockPhyRateTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockPhyRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockManaTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockManaRateTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.BlockManaRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ReboundRateTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ReboundRatioTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ControlledTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.SilenceTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.ForceMoveTotal = attrsHeroDetail.Attrs[index++];
                     heroAttr.DisableAttackTotal = attrsHeroDetail.Attrs[index++];
        			 
                 }
             }
            return determineHeros;
        }
	}
	
	/// <summary>
	/// Version 4 adds a sixth player field, parts[5], for a used item. Version 3 parsing is
	/// otherwise unchanged.
	/// </summary>
	public class LJConvertPalyerForV4 :LJConvertPalyerForV3
	{
		public LJConvertPalyerForV4() : base()
		{
				
		}

        protected override LJParseWarBase ParsePlayer(string[] parts)
        {
		
			// Base parsing runs first; a null result, which happens only for null or empty parts,
			// is returned before parts[5] is touched. Any non-empty record still needs six fields
			// or the index throws.
			LJParseWarBase player = base.ParsePlayer(parts);
			if(player == null)
			{
				return null;
			}
			
			LJParsePlayer parsePlayer = player as LJParsePlayer;
			
			string useItemStr = parts[5];
			LJUseItem useItem = ParseItem(useItemStr);
			parsePlayer.UserItem = useItem;
			
			return player;
		}
		
		/// <summary>
		/// Public and virtual so a later format can change how the item field is read; here it
		/// defers entirely to LJUseItem.Parse.
		/// </summary>
		public virtual LJUseItem ParseItem(string info)
		{
			return LJUseItem.Parse(info);
		}
	}
	
	/// <summary>
	/// Version 5 adds a fourth '@' section of buffs to each hero detail. All other parsing is
	/// inherited from V4.
	/// </summary>
	public class LJConvertPalyerForV5 :LJConvertPalyerForV4
	{
		public LJConvertPalyerForV5() : base()
		{
				
		}

        protected override LJParseHeroDetailBase ParseHeroDetail(string para)
        {
            if (string.IsNullOrEmpty(para))
            {
                return null;
            }

            LJParseHeroAttrDetail details = new LJParseHeroAttrDetail();
            string[] ds = para.Split('@');
            details.ConfigId = StrConvert<int>(ds[0]);
            if (ds.Length > 1)
            {
                string attrPart = ds[1];
                if (!string.IsNullOrEmpty(attrPart))
                {
                    string[] attrs = attrPart.Split('|');
                    details.Attrs = new float[attrs.Length];
                    for (int i = 0; i < attrs.Length; i++)
                    {
                        details.Attrs[i] = IntToFloat(int.Parse(attrs[i]));
                    }

                }

            }

             if (ds.Length > 2)
             {
                 string skillPart = ds[2];
                 if (!string.IsNullOrEmpty(skillPart))
                 {
                     details.Skills = new Dictionary<LJSkillTypeEnum, LJParseSkill>();
                     string[] skills = skillPart.Split(',');
                     foreach (string skill in skills)
                     {
                         LJParseSkill parseSkill = ParseHeroSkill(skill);
                         if (parseSkill == null)
                             continue;
                         details.Skills[parseSkill.SkillType] = parseSkill;
                     }
                 }
             }
			
			// Buffs are ','-separated id|value pairs. Empty entries and entries with fewer than
			// two fields are skipped, extra fields are ignored, and a repeated id keeps the last
			// value. For example, "5|100,5|200,9" yields {5: 200}. Non-integer ids or values throw
			// from int.Parse.
			if(ds.Length > 3)
			{
				string buffPart = ds[3];
				if(!string.IsNullOrEmpty(buffPart))
				{
					details.Buffs = new Dictionary<int, int>();
					string[] bs = buffPart.Split(',');
					foreach (string s in bs) 
					{
						if(string.IsNullOrEmpty(s))
							continue;
						string[] bps = s.Split('|');
						if(bps.Length < 2)
							continue;
						int bufId = int.Parse(bps[0]);
						int bufValue = int.Parse(bps[1]);
						
						details.Buffs[bufId] = bufValue;
					}
				}
			}
            return details;
        }
	}
}
