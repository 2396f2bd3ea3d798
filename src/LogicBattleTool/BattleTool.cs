/*
 * Converts rows from the game's data tables into battle-engine objects: LoadMonster turns a
 * monster row into a LogicFighter, LoadSkill a battle-skill row into a LogicSkill, LoadBuff a buff
 * row into a LogicBuff, and LoadBattleItem an item or equipment id into a LogicItem. Every lookup
 * goes through LJBattle.Instance, except the equipment fallback, which uses LJUIUtils.Instance.
 * LoadMonster stores only skill ids and levels in SkillDate values and asks LJBattle to preload
 * the skills and buffs it references. LoadSkill accepts such a SkillDate as an optional argument.
 * Missing rows make LoadSkill, LoadBuff and LoadBattleItem return null, while LoadMonster expects
 * its row to exist.
 */
using LogicBattleTool.Math;

namespace LogicBattleTool
{
	/// <summary>
	/// Overrides BattleToolBase's loaders and holds no instance fields, so every call works only
	/// from the tables and its arguments.
	/// </summary>
	public class BattleTool : BattleToolBase
	{
		/// <summary>
		/// Shared instance created when the type is first initialised; the field is public and
		/// writable, and the public constructor allows other instances too.
		/// </summary>
		public static BattleTool Instance = new BattleTool();

        public BattleTool() {}

		#region
        /// <summary>
        /// Reads the monster's own table Level and hands it to the two-argument overload. The row
        /// is dereferenced without a null check, so id must name an existing monster.
        /// </summary>
        public override LogicFighter LoadMonster(int id)
		{
			Cymevel.Mercenary2.Data.LJDtMonsterTab dtMonster = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetMonster(id);
			return LoadMonster(id, (int)dtMonster.Level);
		}

        /// <summary>
        /// Builds the fighter in stages: skill slots and their buffs, skill preloads, zeroed then
        /// filled base attributes, starting Hp, Ep and level, and last the monster's own buffs and
        /// body data. The level argument sets fighter.Level and the level of the monster's own
        /// buffs, while buffs attached to skills take the level of the skill that carries them.
        /// </summary>
        public override LogicFighter LoadMonster(int id, int level)
		{
			Cymevel.Mercenary2.Data.LJDtMonsterTab monster = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetMonster(id);
			LogicFighter fighter = new LogicFighter(monster.Type, monster.AttackRange);
			
			// The five slots start as fresh SkillDate objects and are filled only when the
			// matching monster column is positive and its skill row exists; otherwise they are
			// still attached to the fighter unchanged.
			SkillDate finalSkDate = new SkillDate();
			SkillDate normalSkDate = new SkillDate();
			SkillDate skillOneDate = new SkillDate();
			SkillDate skillTwoDate = new SkillDate();
			SkillDate skillThreeDate = new SkillDate();
			
			
			// The active skill becomes the fighter's FinalSkill; unlike Skill1 to Skill3 it copies
			// no bReplace flag.
			if ( 0 < monster.ActiveSkill )
			{
                Cymevel.Mercenary2.Data.LJDtSkillTab dtSkill = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetSkill(monster.ActiveSkill);
				if (null != dtSkill)
				{
					finalSkDate.battleSkillId = dtSkill.BattleSkillId;
					finalSkDate.skillLevel = monster.ActiveSkillLevel; 
					// 获取技能附带的BUFF信息
					if ( null != dtSkill.BuffId &&
						dtSkill.BuffId.Count > 0 )
					{
						for (int i = 0; i < dtSkill.BuffId.Count; ++ i)
						{
							if ( 0 < dtSkill.BuffId[ i ] )
							{
								// buffIds and buffLevels are parallel lists: every Add on one is
								// paired with an Add on the other, so index i in both describes
								// the same buff. Zero or negative buff ids in the skill row are
								// skipped.
								fighter.buffIds.Add( (int)dtSkill.BuffId[ i ] );
								fighter.buffLevels.Add( (int)monster.ActiveSkillLevel );
                                // Preloading is skipped when LJBattle.Instance is null; the buff
                                // is still recorded on the fighter.
                                if (Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance != null)
                                {
                                    Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadBuff(dtSkill.BuffId[i]);
								}
							}
						}
					}
				}
			}
			
			// Skills 1 to 3 follow the active skill's pattern and also copy the row's bReplace
			// flag. Their buffs are appended in slot order, so buffIds lists active-skill buffs
			// first, then Skill1, Skill2 and Skill3.
			if ( 0 < monster.Skill1 )
			{
                Cymevel.Mercenary2.Data.LJDtSkillTab dtSkill = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetSkill(monster.Skill1);
				if (null != dtSkill)
				{
					skillOneDate.battleSkillId = dtSkill.BattleSkillId;
					skillOneDate.skillLevel = monster.Skill1Level;
					skillOneDate.bReplace = dtSkill.bReplace;
					// 获取技能附带的BUFF信息
					if ( null != dtSkill.BuffId &&
					     dtSkill.BuffId.Count > 0 )
					{
						for (int i = 0; i < dtSkill.BuffId.Count; ++ i)
						{
							if ( 0 < dtSkill.BuffId[ i ] )
							{
								fighter.buffIds.Add( (int)dtSkill.BuffId[ i ] );
								fighter.buffLevels.Add( (int)monster.Skill1Level );
                                if (Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance != null)
                                {
                                    Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadBuff(dtSkill.BuffId[i]);
								}
							}
						}
					}				
				}
			}
			
			if ( 0 < monster.Skill2 )
			{
                Cymevel.Mercenary2.Data.LJDtSkillTab dtSkill = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetSkill(monster.Skill2);
				if (null != dtSkill)
				{
					skillTwoDate.battleSkillId = dtSkill.BattleSkillId;
					skillTwoDate.skillLevel = monster.Skill2Level; 
					skillTwoDate.bReplace = dtSkill.bReplace;
					// 获取技能附带的BUFF信息
					if ( null != dtSkill.BuffId &&
					     dtSkill.BuffId.Count > 0 )
					{
						for (int i = 0; i < dtSkill.BuffId.Count; ++ i)
						{
							if ( 0 < dtSkill.BuffId[ i ] )
							{
								fighter.buffIds.Add( (int)dtSkill.BuffId[ i ] );
								fighter.buffLevels.Add( (int)monster.Skill2Level );
                                if (Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance != null)
                                {
                                    Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadBuff(dtSkill.BuffId[i]);
								}
							}
						}
					}					
				}
			}
			
			if ( 0 < monster.Skill3 )
			{
                Cymevel.Mercenary2.Data.LJDtSkillTab dtSkill = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetSkill(monster.Skill3);
				if (null != dtSkill)
				{
					skillThreeDate.battleSkillId = dtSkill.BattleSkillId;
					skillThreeDate.skillLevel = monster.Skill3Level;
					skillThreeDate.bReplace = dtSkill.bReplace;
					// 获取技能附带的BUFF信息
					if ( null != dtSkill.BuffId &&
					     dtSkill.BuffId.Count > 0 )
					{
						for (int i = 0; i < dtSkill.BuffId.Count; ++ i)
						{
							if ( 0 < dtSkill.BuffId[ i ] )
							{
								fighter.buffIds.Add( (int)dtSkill.BuffId[ i ] );
								fighter.buffLevels.Add( (int)monster.Skill3Level );
                                if (Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance != null)
                                {
                                    Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadBuff(dtSkill.BuffId[i]);
								}						
							}
						}
					}					
				}
			}
			
			// The normal attack records only id and level; unlike the other slots, buffs on its
			// skill row are not collected onto the fighter.
			if ( 0 < monster.NormalSkill )
			{
                Cymevel.Mercenary2.Data.LJDtSkillTab dtSkill = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetSkill(monster.NormalSkill);
				if (null != dtSkill)
				{
					normalSkDate.battleSkillId = dtSkill.BattleSkillId;
					normalSkDate.skillLevel = monster.NormalSkillLevel;
				}
			}
			
			fighter.FinalSkill = finalSkDate;
			fighter.NormalAttack = normalSkDate;
			// OtherSkills always gains exactly three entries in slot order, so index 0 is Skill1
			// even when Skill1 is unused; positions, not the count, tell which slot is filled.
			fighter.OtherSkills.Add(skillOneDate);
			fighter.OtherSkills.Add(skillTwoDate);
			fighter.OtherSkills.Add(skillThreeDate);
            // All five slots are preloaded, including unfilled ones, which pass whatever
            // battleSkillId a fresh SkillDate holds.
            if (Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance != null)
            {
                Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadSkill(finalSkDate.battleSkillId);
                Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadSkill(normalSkDate.battleSkillId);
                Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadSkill(skillOneDate.battleSkillId);
                Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadSkill(skillTwoDate.battleSkillId);
                Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.PreLoadSkill(skillThreeDate.battleSkillId);
			}

			// Each loop zeroes AttributeBase from the first member of a group up to a fixed
			// integer bound, clearing earlier values before the monster's stats are written. The
			// bounds are literal numbers, so members added past them are not cleared here.
			for ( FighterAttribute i = FighterAttribute.Strength; (int)i < 4; ++ i )
				fighter.AttributeBase[ (int)i ] = 0;
			
			for ( FighterAttribute i = FighterAttribute.MaxHp; (int)i < 22; ++ i )
				fighter.AttributeBase[ (int)i ] = 0;
			
			for ( FighterAttribute i = FighterAttribute.HitRatePhysical; (int)i < 115; ++ i )
				fighter.AttributeBase[ (int)i ] = 0;
			
			for ( FighterAttribute i = FighterAttribute.DemageConnectRatio; (int)i < 215; ++ i )
				fighter.AttributeBase[ (int)i ] = 0;
				
			// Copies table columns into attribute slots; the Hp assignment below depends on MaxHp
			// being written here first.
			fighter.AttributeBase[ (int)FighterAttribute.Strength ] = monster.Strength;
			fighter.AttributeBase[ (int)FighterAttribute.Agility ] = monster.Agility;
			fighter.AttributeBase[ (int)FighterAttribute.Intelligence ] = monster.Intelligence;
			
			fighter.AttributeBase[ (int)FighterAttribute.MaxHp ] = monster.Health;
			fighter.AttributeBase[ (int)FighterAttribute.Attack ] = monster.PhyAttact;
			fighter.AttributeBase[ (int)FighterAttribute.Armor ] = monster.PhyArmor;
			fighter.AttributeBase[ (int)FighterAttribute.Critical ] = monster.PhyCritical;
			fighter.AttributeBase[ (int)FighterAttribute.MagicPower ] = monster.ManaAttact;
			fighter.AttributeBase[ (int)FighterAttribute.MagicResistance ] = monster.ManaResistances;
			fighter.AttributeBase[ (int)FighterAttribute.MagicCritical ] = monster.ManaCritical;
			fighter.AttributeBase[ (int)FighterAttribute.HpHealth ] = monster.HealthRecovery;
			fighter.AttributeBase[ (int)FighterAttribute.EpHealth ] = monster.EnergyRecovery;
			fighter.AttributeBase[ (int)FighterAttribute.ActionSpeed ] = monster.AttachSpeed;
			
			fighter.AttributeBase[ (int)FighterAttribute.HitRatePhysical ] = monster.PhyHit;
			fighter.AttributeBase[ (int)FighterAttribute.DodgePhysical ] = monster.PhyDodge;
			fighter.AttributeBase[ (int)FighterAttribute.HitRateMagic ] = monster.ManaHit;
			fighter.AttributeBase[ (int)FighterAttribute.DodgeMagic ] = monster.ManaDodge;
			fighter.AttributeBase[ (int)FighterAttribute.ArmorIgnored ] = monster.DecPhyArmor;
			fighter.AttributeBase[ (int)FighterAttribute.MagicResistanceIgnored ] = monster.DecManaResistances;
			fighter.AttributeBase[ (int)FighterAttribute.SuckBloodRatio ] = monster.SuckBloodRatio;
			fighter.AttributeBase[ (int)FighterAttribute.SuckBloodCount ] = monster.SuckBloodNumber;
			fighter.AttributeBase[ (int)FighterAttribute.CriticalDemage ] = monster.CriticalDamage;
			fighter.AttributeBase[ (int)FighterAttribute.CureEffect ] = monster.HealEffect;
			fighter.AttributeBase[ (int)FighterAttribute.MoveSpeed ] = monster.MoveSpeed;
			fighter.AttributeBase[ (int)FighterAttribute.SputteringRatio ] = monster.SpurtRatio;
			fighter.AttributeBase[ (int)FighterAttribute.SputteringRange ] = monster.SpurtRange;
			
			// A monster starts at full health.
			fighter.Hp = (int)fighter.AttributeBase[ (int)FighterAttribute.MaxHp ];
			// Ep starts from the row's InitEp, not from any maximum.
			fighter.Ep = monster.InitEp;
			fighter.Level = level;
			// Table integers are cast straight to enums, so a value outside the enum is kept as an
			// unnamed enum value rather than rejected.
			fighter.bekillEpType = (EBekillEnergyType)( monster.BekillEpType );
			
			// 获取怪物自带的BUFF信息
			if ( monster.BuffId != string.Empty )
			{
				// The monster's own buff list is a text field split on either ',' or '|', so
				// "101|102,103" yields buff ids 101, 102 and 103, each at the level argument.
				char[] split = new char[] { ',', '|' };
				string[] BuffIdbuffer = monster.BuffId.Split( split );
				for (int i = 0; i < BuffIdbuffer.Length; ++ i)
				{
					// int.Parse throws on any piece that is not a whole number, including an empty
					// piece left by a doubled or trailing separator such as "101,".
					fighter.buffIds.Add( int.Parse( BuffIdbuffer[ i ] ) );
					fighter.buffLevels.Add ( level );
				}
			}
			
			// DropAtCenter is cast to EDropCenter the same way as bekillEpType.
			fighter.bodyRadius = monster.BodyRadius;
			fighter.IsBoss = monster.Boss;
			fighter.dropAtCenter = (EDropCenter)( monster.DropAtCenter );
			return fighter;
		}

        /// <summary>
        /// Returns null for a non-positive id or a missing battle-skill row; otherwise copies the
        /// row's scalar and list columns into a new LogicSkill. The optional skilldate is stored as
        /// given, so null is accepted.
        /// </summary>
        public override LogicSkill LoadSkill(int id, int level, SkillDate skilldate = null)
		{
		
			if (id <= 0)
			{
				return null;
			}
		
			LogicSkill skill = new LogicSkill ();
            Cymevel.Mercenary2.Data.LJDtBattleSkillTab battleskilltab = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetBattleSkill(id);
			if (battleskilltab == null)
				return null;

			skill.Level = level;
			skill.skilldate = skilldate;
			skill.Id = battleskilltab.Id;
			skill.ActionId = battleskilltab.ActionId;
			skill.Ep = battleskilltab.Ep;
			skill.CoolDown = battleskilltab.CoolDown;
			skill.BattleBeginCoolDown = battleskilltab.BattleBeginCoolDown;
			// CoolDownNow starts at the battle-start cooldown instead of CoolDown, so with
			// BattleBeginCoolDown 3 and CoolDown 10 the running cooldown begins at 3.
			skill.CoolDownNow = battleskilltab.BattleBeginCoolDown;
			skill.Range = battleskilltab.Range;
			skill.StandRange = battleskilltab.StandRange;
			skill.WaitTime = battleskilltab.WaitTime;
			skill.StopTime = battleskilltab.StopTime;
			skill.EndTime = battleskilltab.EndTime;
			skill.SkillHitRateLevel = battleskilltab.SkillHitRateLevel;
			skill.IsInterrupt = battleskilltab.IsInterrupt;
			skill.IsInterrupted = battleskilltab.IsInterrupted;
			skill.IsDemageInterrupted = battleskilltab.IsDemageInterrupted;
			skill.IsTargetSame = battleskilltab.IsTargetSame;
		
			skill.SkillUseType = (SkillType)(battleskilltab.SkillUseType);
			skill.SkillDemageType = (DemageType)(battleskilltab.SkillDemageType);
			skill.SkillMainTarget = (SkillDemageTargetEnum)(battleskilltab.SkillMainTarget);

			// Null list columns are skipped, leaving the skill's list as LogicSkill created it.
			// Each inner list is copied into a new List, so adding to or removing from the skill's
			// rows leaves the table's lists untouched.
			if (battleskilltab.DemageTime != null)
			{
				for (int i = 0; i < battleskilltab.DemageTime.Count; ++i)
				{
					skill.DemageTime.Add(new System.Collections.Generic.List<FightNumber>(battleskilltab.DemageTime[i]));
				}
			}
			
			// Friend and enemy columns are appended into one list, friend first. With 1 friend
			// target and 2 enemy targets, DemageTarget holds the friend at index 0 and the enemies
			// at 1 and 2. The range-type, area, argument and formula lists below use the same
			// friend-then-enemy order, so entries line up by index only when the friend columns
			// share one count and the enemy columns share another.
			if (battleskilltab.DemageFriendTarget != null)
			{
				for (int i = 0; i < battleskilltab.DemageFriendTarget.Count; ++i)
				{
					skill.DemageTarget.Add((SkillDemageTargetEnum)(battleskilltab.DemageFriendTarget[i]));
				}
			}
			
			if (battleskilltab.DemageEnemyTarget != null)
			{
				for (int i = 0; i < battleskilltab.DemageEnemyTarget.Count; ++i)
				{
					skill.DemageTarget.Add((SkillDemageTargetEnum)(battleskilltab.DemageEnemyTarget[i]));
				}
			}
			
			if (battleskilltab.DemageFriendTargetRangeType != null)
			{
				for (int i = 0; i < battleskilltab.DemageFriendTargetRangeType.Count; ++i)
				{
					skill.DemageTargetRangeType.Add((SkillDemageTargetRangeEnum)(battleskilltab.DemageFriendTargetRangeType[i]));
				}
			}
			
			if (battleskilltab.DemageEnemyTargetRangeType != null)
			{
				for (int i = 0; i < battleskilltab.DemageEnemyTargetRangeType.Count; ++i)
				{
					skill.DemageTargetRangeType.Add((SkillDemageTargetRangeEnum)(battleskilltab.DemageEnemyTargetRangeType[i]));
				}
			}
			
			if (battleskilltab.DemageFriendArea != null)
			{
				for (int i = 0; i < battleskilltab.DemageFriendArea.Count; ++i)
				{
					skill.DemageArea.Add(new System.Collections.Generic.List<FightNumber>(battleskilltab.DemageFriendArea[i]));
				}
			}
			
			if (battleskilltab.DemageEnemyArea != null)
			{
				for (int i = 0; i < battleskilltab.DemageEnemyArea.Count; ++i)
				{
					skill.DemageArea.Add(new System.Collections.Generic.List<FightNumber>(battleskilltab.DemageEnemyArea[i]));
				}
			}
			
			if (battleskilltab.DemageFriendArgument != null)
			{
				for (int i = 0; i < battleskilltab.DemageFriendArgument.Count; ++i)
				{
					skill.DemageArgument.Add(new System.Collections.Generic.List<FightNumber>(battleskilltab.DemageFriendArgument[i]));
				}
			}
			
			if (battleskilltab.DemageEnemyArgument != null)
			{
				for (int i = 0; i < battleskilltab.DemageEnemyArgument.Count; ++i)
				{
					skill.DemageArgument.Add(new System.Collections.Generic.List<FightNumber>(battleskilltab.DemageEnemyArgument[i]));
				}
			}
			
			
			// Formula indices are copied as they are, with no cast.
			if (battleskilltab.DemageFriendFormulaIndex != null)
			{
				for (int i = 0; i < battleskilltab.DemageFriendFormulaIndex.Count; ++i)
				{
					skill.DemageFormulaIndex.Add(battleskilltab.DemageFriendFormulaIndex[i]);
				}
			}
			
			if (battleskilltab.DemageEnemyFormulaIndex != null)
			{
				for (int i = 0; i < battleskilltab.DemageEnemyFormulaIndex.Count; ++i)
				{
					skill.DemageFormulaIndex.Add(battleskilltab.DemageEnemyFormulaIndex[i]);
				}
			}
			
			// SpecialEvent, SpecialEventArgument and SpecialEventIsFriend are copied
			// independently; nothing here checks that their counts match.
			if (battleskilltab.SpecialEvent != null)
			{
				for (int i = 0; i < battleskilltab.SpecialEvent.Count; ++i)
				{
					skill.SpecialEvent.Add(battleskilltab.SpecialEvent[i]);
				}
			}
			
			if (battleskilltab.SpecialEventArgument != null)
			{
				for (int i = 0; i < battleskilltab.SpecialEventArgument.Count; ++i)
				{
					skill.SpecialEventArgument.Add(battleskilltab.SpecialEventArgument[i]);
				}
			}
			
			if (battleskilltab.SpecialEventIsFriend != null)
			{
				for (int i = 0; i < battleskilltab.SpecialEventIsFriend.Count; ++i)
				{
					skill.SpecialEventIsFriend.Add(battleskilltab.SpecialEventIsFriend[i]);
				}
			}
			
			skill.SpecialEventProbability = battleskilltab.SpecialEventProbability;

			return skill;
		}
		
        /// <summary>
        /// Returns null when the buff row is missing; the id goes straight to GetBuff with no range
        /// check.
        /// </summary>
        public override LogicBuff LoadBuff(int id, int level)
		{
			LogicBuff buff = new LogicBuff ();
            Cymevel.Mercenary2.Data.LJDtBuffTab buffTab = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetBuff(id);
			if ( buffTab == null )
				return null;

			buff.Level = level;
			buff.Id = buffTab.Id;
			buff.SubId = buffTab.SubId;
			buff.ActionId = buffTab.ActionId;
			buff.AllTime = buffTab.AllTime;
			buff.CanDisperse = buffTab.CanDisperse;
			buff.IsFriend = buffTab.IsFriend;
			buff.Effect = buffTab.Effect;

			buff.Type = (BuffType)(buffTab.Type);
			buff.DemageType = (DemageType)buffTab.DemageType;
			
			// Parse runs last because it reads buff.Type and buff.Effect, which must already hold
			// the row's values.
			buff.BuffPara = LogicBuff.Parse (buff.Type,buff.Effect);

			return buff;
		}
		
        /// <summary>
        /// Looks the id up as a battle item first and tries the equipment table only when that row
        /// is missing; null means neither table knows the id.
        /// </summary>
        public override LogicItem LoadBattleItem(int id)
		{
            Cymevel.Mercenary2.Data.LJDtPItemTab itemTab = Cymevel.Mercenary2.Logic.Battle.LJBattle.Instance.GetBattleItemTab(id);
			if (itemTab != null)
			{
				LogicItem item = new LogicItem ();
				item.Id = id;
				item.BattleSkillId = itemTab.BattleSkillId;
				item.UseImmediately = itemTab.BattleItemImmediatelyUse;
				item.BattleItemType = itemTab.BattleItemType;
			
				return item;
			} 
			else 
			{
                // The equipment fallback goes through LJUIUtils rather than LJBattle, and the
                // resulting item carries only its Id, leaving BattleSkillId, UseImmediately and
                // BattleItemType at LogicItem's defaults.
                Cymevel.Mercenary2.Data.LJDtEquipTab equipTab = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.GetEquipTab(id);
				if (equipTab != null)
				{
					LogicItem item = new LogicItem ();
					item.Id = id;
					return item;
				}
			}
		
			return null;
		}

        /// <summary>
        /// Discards every message, so logging through this tool produces no output.
        /// </summary>
        public override void BattleLog(string log)
		{
		}

        /// <summary>
        /// Splits s on the given separator and converts each piece to FightNumber through
        /// LJStringConverter.
        /// </summary>
        public override System.Collections.Generic.List<FightNumber> StringToConvert(string s, char split)
		{
            return Cymevel.Mercenary2.LJStringConverter.StringToList<FightNumber>(s, split);
        }
        #endregion
	}
}
