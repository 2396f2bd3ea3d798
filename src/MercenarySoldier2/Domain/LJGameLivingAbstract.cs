/*
 * Holds the shared state of one battle combatant: identity, display values, skills keyed by skill
 * id, equipment keyed by slot, an attribute accumulator, and a large set of abstract stat
 * properties that concrete subclasses store. The stats come in four groups that move together:
 * base and current attributes, coefficient values ending in M, computed values ending in Total,
 * and live CurHealth and CurEnergyPoint. Clone asks the subclass for a blank instance through
 * Create and copies every group across, deep-copying skills, equipment and the pre-fight buff
 * list. UpdateSkillInfo and UpdateEquipInfo insert entries on first sight and only refresh level
 * or experience afterwards. Reset refills health from HealthTotal and empties energy.
 */
using Cymevel.MercenarySoldier2.Protocols;
using System;
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Domain
{
    /// <summary>
    /// A concrete subclass supplies storage for every abstract stat property and a Create factory.
    /// Both are needed before Clone can work, because Clone writes each copied value through those
    /// abstract setters on the object that Create returns.
    /// </summary>
    public abstract class LJGameLivingAbstarct
    {
        /// <summary>
        /// Accumulator for attribute contributions, filled by AddExclusiveStrAttrValue under the
        /// Exclusive category. Clone does not copy it, so a clone starts with the fresh empty
        /// accumulator that this constructor builds.
        /// </summary>
        public LJAttrValue AttrValue;
        /// <summary>
        /// Every subclass constructor runs this one, since it is the only base constructor. So
        /// Skills and Equips always start as empty dictionaries, which lets CloneSkill and
        /// CloneEquip add into a fresh clone without creating them first. PrepareFightBuffs is not
        /// created here and stays null until assigned.
        /// </summary>
        public LJGameLivingAbstarct()
        {
            this.AttrValue = new LJAttrValue();
            this.Skills = new Dictionary<int, LJGameLivingSkill>();
            this.Equips = new Dictionary<LJEquipmentPositionEnum, LJGameLivingEquip>();
            // BekillEnergyType is virtual. If a subclass overrides it, the override runs here
            // before that subclass's own constructor body has executed.
            this.BekillEnergyType = (byte)0;
        }

        #region 战场展现属性
        /// <summary>
        /// 唯一编号
        /// </summary>
        public virtual string Id { get; set; }
        /// <summary>
        /// 名字
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// 配置ID
        /// </summary>
        public virtual int ConfigId { get; set; }
        /// <summary>
        /// 普通技能
        /// </summary>
        public virtual int NormalSkill { get; set; }        
        /// <summary>
        /// 等级
        /// </summary>
        public virtual int NormalSkillLevel { get; set; }
        #endregion

        #region 战场逻辑属性


        /// <summary>
        /// 战斗力
        /// </summary>
        public int FighteValue{  get{ return (int)this.CurFightValue; } }
        /// <summary>
        /// 当前的战斗力
        /// </summary>
        public float CurFightValue { get; set; }
        /// <summary>
        /// 技能
        /// </summary>
        public Dictionary<int,LJGameLivingSkill> Skills {get;set;}
        /// <summary>
        /// 装备
        /// </summary>
        public Dictionary<LJEquipmentPositionEnum,LJGameLivingEquip> Equips { get; set;}

        /// <summary>
        /// 是否重生过
        /// </summary>
        public bool IsReborn { get; set; }

        #endregion

        #region 这部分需要和服务器同步

        /// <summary>
        /// 品质
        /// </summary>
        public abstract LJQualityEnum Quality { get; set; }
        /// <summary>
        /// 职业
        /// </summary>
        public abstract LJProfessionEnumType Profession { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public abstract LJStarEnum Star { get; set; }
        /// <summary>
        /// 星级下限
        /// </summary>
        public abstract ushort StarFloor { get; set; }
        /// <summary>
        /// 额外的英雄主属性类型
        /// </summary>
        public abstract LJEquipmentEnum ExEquipmentEnum { get; set; }
        /// <summary>
        /// 额外的英雄主属性值
        /// </summary>
        public abstract int ExStrengthRank { get; set; }
        #endregion

        #region 战场逻辑属性
        /// <summary>
        /// 站位
        /// </summary>
        public virtual int StandPosition { get; set; }
        /// <summary>
        /// 攻击范围
        /// </summary>
        public abstract byte AttackRange { get; set; }  
        /// <summary>
        /// 等级
        /// </summary>
        public abstract short Level { get; set; }
        /// <summary>
        /// 模型半径
        /// </summary>
        public virtual float BodyRadius { get; set; }

        /// <summary>
        /// 当前能量值
        /// </summary>
        public abstract int CurEnergyPoint { get; set; }
        /// <summary>
        /// 当前血量
        /// </summary>
        public abstract int CurHealth { get; set; }
        /// <summary>
        /// 被杀获取能量类型
        /// 0：被杀玩家
        /// 1：被杀英雄
        /// </summary>
        public virtual byte BekillEnergyType { get; set; }
        /// <summary>
        /// 阵营
        /// 0左 1 右
        /// </summary>
        public virtual int Camp { get; set; }
        /// <summary>
        /// 战斗开始前buff集合
        /// </summary>
        public List<Int32> PrepareFightBuffs {get;set;}


        /// <summary>
        /// 力量
        /// </summary>
        public abstract float StrengthBase { get; set; }
        /// <summary>
        /// 智力
        /// </summary>
        public abstract float IntelligenceBase { get; set; }
        /// <summary>
        /// 敏捷
        /// </summary>
        public abstract float AgilityBase { get; set; }

        /// <summary>
        /// Working attribute values, kept apart from the StrengthBase, IntelligenceBase and
        /// AgilityBase values above. Clone copies both sets independently, so neither set is
        /// derived from the other in this class.
        /// </summary>
        public abstract float Strength { get; set; }
        public abstract float Intelligence { get; set; }
        public abstract float Agility { get; set; }



        /// <summary>
        /// 力量系数
        /// </summary>
        public abstract float StrengthM { get; set; }
        /// <summary>
        /// 智力系数
        /// </summary>
        public abstract float IntelligenceM { get; set; }
        /// <summary>
        /// 敏捷系数
        /// </summary>
        public abstract float AgilityM { get; set; }
        /// <summary>
        /// 血量
        /// </summary>
        public abstract float HealthM { get; set; }
        /// <summary>
        /// 物理攻击力
        /// </summary>
        public abstract float PhyAttactM { get; set; }
        /// <summary>
        /// 物理护甲值
        /// </summary>
        public abstract float PhyArmorM { get; set; }
        /// <summary>
        /// 物理暴击
        /// </summary>
        public abstract float PhyCriticalM { get; set; }
        /// <summary>
        /// 法术攻击力
        /// </summary>
        public abstract float ManaAttactM { get; set; }
        /// <summary>
        /// 法术抗性
        /// </summary>
        public abstract float ManaResistancesM { get; set; }
        /// <summary>
        /// 法术暴击
        /// </summary>
        public abstract float ManaCriticalM { get; set; }
        /// <summary>
        /// 能量回复
        /// </summary>
        public abstract float EnergyRecoveryM { get; set; }
        /// <summary>
        /// 生命回复
        /// </summary>
        public abstract float HealthRecoveryM { get; set; }
        /// <summary>
        /// 攻击速度
        /// </summary>
        public abstract float AttachSpeedM { get; set; }
        /// <summary>
        /// 降低物理护甲
        /// </summary>
        public abstract float DecPhyArmorM { get; set; }
        /// <summary>
        /// 降低法术抗性
        /// </summary>
        public abstract float DecManaResistancesM { get; set; }
        /// <summary>
        /// 吸血比例
        /// </summary>
        public abstract float SuckBloodRatioM { get; set; }
        /// <summary>
        /// 吸血数额
        /// </summary>
        public abstract float SuckBloodNumberM { get; set; }
        /// <summary>
        /// 爆击伤害提升数值
        /// </summary>
        public abstract float CriticalDamageM { get; set; }
        /// <summary>
        /// 物理命中
        /// </summary>
        public abstract float PhyHitM { get; set; }
        /// <summary>
        /// 魔法命中
        /// </summary>
        public abstract float ManaHitM { get; set; }
        /// <summary>
        /// 法术闪避
        /// </summary>
        public abstract float ManaDodgeM { get; set; }
        /// <summary>
        /// 移动速度
        /// </summary>
        public abstract float MoveSpeedM { get; set; }
        /// <summary>
        /// 物理闪避
        /// </summary>
        public abstract float PhyDodgeM { get; set; }
        /// <summary>
        /// 治疗效果
        /// </summary>
        public abstract float HealEffectM { get; set; }
        /// <summary>
        /// 爆发概率
        /// </summary>
        public abstract float SpurtRatioM { get; set; }
        /// <summary>
        /// 爆发范围
        /// </summary>
        public abstract float SpurtRangeM { get; set; }
        /// <summary>
        /// 能量额外值
        /// </summary>
        public abstract float EnergyExtraM { get; set; }
        /// <summary>
        /// Coefficient with no description. Like the other M values, it is copied one-for-one by
        /// Clone and pairs with LinkDamageRatioTotal below.
        /// </summary>
        public abstract float LinkDamageRatioM { get; set; }
        /// <summary>
        /// 反弹概率
        /// </summary>
        public abstract float ReflectRateM { get; set; }
        /// <summary>
        /// 反伤百分比
        /// </summary>
        public abstract float ReflectRatioM { get; set; }
        /// <summary>
        /// Coefficient with no description, paired with BlockNumberTotal. Clone copies it along
        /// with the other block values.
        /// </summary>
        public abstract float BlockNumberM { get; set; }
        /// <summary>
        /// 物理格挡
        /// </summary>
        public abstract float BlockPhyM { get; set; }
        /// <summary>
        /// 物理格挡几率
        /// </summary>
        public abstract float BlockPhyRateM { get; set; }
        /// <summary>
        /// 物理格挡比例
        /// </summary>
        public abstract float BlockPhyRatioM { get; set; }
        /// <summary>
        /// 魔法格挡
        /// </summary>
        public abstract float BlockManaM { get; set; }
        /// <summary>
        /// 魔法格挡几率
        /// </summary>
        public abstract float BlockManaRateM { get; set; }
        /// <summary>
        /// 魔法格挡比例
        /// </summary>
        public abstract float BlockManaRatioM { get; set; }
        /// <summary>
        /// 弹回几率 
        /// </summary>
        public abstract float ReboundRateM { get; set; }
        /// <summary>
        /// 弹回伤害提升数值
        /// </summary>
        public abstract float ReboundRatioM { get; set; }



        /// <summary>
        /// 控制几率
        /// </summary>
        public abstract float ControlledM { get; set; }
        /// <summary>
        /// 沉默几率
        /// </summary>
        public abstract float SilenceM { get; set; }
        /// <summary>
        /// 强制移动几率
        /// </summary>
        public abstract float ForceMoveM { get; set; }
        /// <summary>
        /// 缴械几率
        /// </summary>
        public abstract float DisableAttackM { get; set; }

        /// <summary>
        /// The Total values are plain abstract storage and nothing here computes them.
        /// CloneTotalAttr copies all 43 of them. HealthTotal is also read by Clone (when isInit is
        /// true) and by Reset to refill CurHealth.
        /// </summary>
        public abstract float StrengthTotal { get; set; }
        public abstract float IntelligenceTotal { get; set; }
        public abstract float AgilityTotal { get; set; }
        public abstract float HealthTotal { get; set; }
        public abstract float PhyAttactTotal { get; set; }
        public abstract float PhyArmorTotal { get; set; }
        public abstract float PhyCriticalTotal { get; set; }
        public abstract float ManaAttactTotal { get; set; }
        public abstract float ManaResistancesTotal { get; set; }
        public abstract float ManaCriticalTotal { get; set; }
        public abstract float EnergyRecoveryTotal { get; set; }
        public abstract float HealthRecoveryTotal { get; set; }
        public abstract float AttachSpeedTotal { get; set; }
        public abstract float DecPhyArmorTotal { get; set; }
        public abstract float DecManaResistancesTotal { get; set; }
        public abstract float SuckBloodRatioTotal { get; set; }
        public abstract float SuckBloodNumberTotal { get; set; }
        public abstract float CriticalDamageTotal { get; set; }
        public abstract float PhyHitTotal { get; set; }
        public abstract float ManaHitTotal { get; set; }
        public abstract float ManaDodgeTotal { get; set; }
        public abstract float MoveSpeedTotal { get; set; }
        public abstract float PhyDodgeTotal { get; set; }
        public abstract float HealEffectTotal { get; set; }
        public abstract float SpurtRatioTotal { get; set; }
        public abstract float SpurtRangeTotal { get; set; }
        public abstract float EnergyExtraTotal { get; set; }
        public abstract float LinkDamageRatioTotal { get; set; }
        public abstract float ReflectRateTotal { get; set; }
        public abstract float ReflectRatioTotal { get; set; }
        public abstract float BlockNumberTotal { get; set; }
        public abstract float BlockPhyTotal { get; set; }
        public abstract float BlockPhyRateTotal { get; set; }
        public abstract float BlockPhyRatioTotal { get; set; }
        public abstract float BlockManaTotal { get; set; }
        public abstract float BlockManaRateTotal { get; set; }
        public abstract float BlockManaRatioTotal { get; set; }
        public abstract float ReboundRateTotal { get; set; }
        public abstract float ReboundRatioTotal { get; set; }
        public abstract float ControlledTotal { get; set; }
        public abstract float SilenceTotal { get; set; }
        public abstract float ForceMoveTotal { get; set; }
        public abstract float DisableAttackTotal { get; set; }
        #endregion

        #region BaseMethods
        /// <summary>
        /// Must return a new, empty instance of the concrete type. Clone copies into it and then
        /// calls Dictionary.Add for each skill and equipment. Returning an object that already held
        /// those keys, such as this instance, would make Add throw on a duplicate key.
        /// </summary>
        public abstract LJGameLivingAbstarct Create();
        /// <summary>
        /// Skill ids below 1 are ignored. For a new id the type, war flag and level are all
        /// recorded. For a known id only Level changes. For example, calling (101, A, 3, true) and
        /// then (101, B, 5, false) leaves SkillType A, IsWar true and Level 5.
        /// </summary>
        public virtual void UpdateSkillInfo(Int32 skillId, LJSkillTypeEnum skillType, short level, bool isWar)
        {
            if (skillId < 1) return;
            LJGameLivingSkill skill;
            if (!this.Skills.TryGetValue(skillId,out skill))
            {
                skill = new LJGameLivingSkill() { SkillId = skillId };
                skill.SkillType = skillType;
                skill.IsWar = isWar;
                // The key is the new skill's SkillId, which equals skillId. This keeps dictionary
                // keys and SkillId values aligned, which CloneSkill relies on when it re-keys by
                // SkillId.
                Skills[skill.SkillId] = skill;
            }
            skill.Level = level;
        }

        /// <summary>
        /// 根据配置ID获取技能信息表
        /// </summary>
        /// <param name="configId"></param>
        /// <returns></returns>
        public LJGameLivingSkill GetGameSkill(Int32 configId)
        {
            // TryGetValue leaves skill null when configId is not a key, so callers get null rather
            // than an exception for an unknown id.
            LJGameLivingSkill skill;
            this.Skills.TryGetValue(configId, out skill);
            return skill;
        }

        /// <summary>
        /// The configId guard applies only when the slot is empty. A value below 1 then adds
        /// nothing, and Exp is not recorded either. Once a slot holds equipment, later calls only
        /// overwrite Exp and never change Config. For example, (Weapon, 5, 10) then (Weapon, 9, 40)
        /// leaves Config 5 and Exp 40.
        /// </summary>
        protected void UpdateEquipInfo(LJEquipmentPositionEnum pos, Int32 configId,int exp)
        {
            LJGameLivingEquip equip;
            if (!this.Equips.TryGetValue(pos, out equip))
            {
                if (configId < 1) return;
                equip = new LJGameLivingEquip() { Pos = pos };
                equip.Config = configId;
                this.Equips[pos] = equip;
            }
            equip.Exp = exp;
        }
        /// <summary>
        /// 获取对应的计算属性值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public float GetCalculateValue(string name)
        {
            // Only the exact, case-sensitive names StrengthM, AgilityM and IntelligenceM are
            // recognised. Any other name, including "strengthm", "HealthM" or null, falls to the
            // default branch and returns 0.
            float value = 0f;
            switch (name)
            { 
                case "StrengthM":
                    value = this.StrengthM;
                    break;
                case "AgilityM":
                    value = this.AgilityM;
                    break;
                case "IntelligenceM":
                    value = this.IntelligenceM;
                    break;
                default:
                    break;
            }
            return value;
        }
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public virtual LJGameLivingAbstarct Clone(bool isInit = true)
        {
            // Create supplies the blank target, so the clone has the same concrete type as this
            // object. It also starts with empty Skills and Equips and a new AttrValue.
            LJGameLivingAbstarct living = this.Create();
            living.ConfigId = this.ConfigId;
            living.Id = this.Id;
            living.Name = this.Name;
            living.NormalSkill = this.NormalSkill;
            living.NormalSkillLevel = this.NormalSkillLevel;
            living.Quality = this.Quality;
            living.Profession = this.Profession;
            living.Star = this.Star;
            living.StarFloor = this.StarFloor;
            living.ExEquipmentEnum = this.ExEquipmentEnum;
            living.ExStrengthRank = this.ExStrengthRank;
            living.CurFightValue = this.CurFightValue;
            living.Level = this.Level;
            living.StandPosition = this.StandPosition;
            living.AttackRange = this.AttackRange;
            living.BodyRadius = this.BodyRadius;
            living.BekillEnergyType = this.BekillEnergyType;
            living.Camp = this.Camp;
            living.IsReborn = this.IsReborn;

            // With isInit the clone starts at full health and energy is not copied; CurEnergyPoint
            // keeps whatever Create produced. Math.Round rounds halves to even, so a HealthTotal
            // of 1234.6 gives 1235 and 1234.5 gives 1234.
            if (isInit)
            {
                living.CurHealth = (int)Math.Round(this.HealthTotal);
            }
            else
            {
                // Without isInit the clone carries the current battle state, so a damaged
                // combatant stays damaged.
                living.CurEnergyPoint = this.CurEnergyPoint;
                living.CurHealth = this.CurHealth;
            }
            

            #region 消息属性

            living.StrengthBase = this.StrengthBase;
            living.AgilityBase = this.AgilityBase;
            living.IntelligenceBase = this.IntelligenceBase;
            living.Strength = this.Strength;
            living.Agility = this.Agility;
            living.Intelligence = this.Intelligence;


            // The clone gets its own list with the same buff ids, so adding to or removing from
            // one list does not affect the other. When this list is null, the clone's list is left
            // as Create set it.
            if (this.PrepareFightBuffs != null)
            {
                living.PrepareFightBuffs = new List<int>(this.PrepareFightBuffs);
            }
            #endregion

            #region 计算属性
            living.StrengthM = this.StrengthM;
            living.AgilityM = this.AgilityM;
            living.IntelligenceM = this.IntelligenceM;
            living.HealthM = this.HealthM;
            living.PhyAttactM = this.PhyAttactM;
            living.PhyArmorM = this.PhyArmorM;
            living.PhyCriticalM = this.PhyCriticalM;
            living.ManaAttactM = this.ManaAttactM;
            living.ManaResistancesM = this.ManaResistancesM;
            living.ManaCriticalM = this.ManaCriticalM;
            living.EnergyRecoveryM = this.EnergyRecoveryM;
            living.HealthRecoveryM = this.HealthRecoveryM;
            living.AttachSpeedM = this.AttachSpeedM;
            living.PhyHitM = this.PhyHitM;
            living.PhyDodgeM = this.PhyDodgeM;
            living.ManaHitM = this.ManaHitM;
            living.ManaDodgeM = this.ManaDodgeM;
            living.DecPhyArmorM = this.DecPhyArmorM;
            living.DecManaResistancesM = this.DecManaResistancesM;
            living.SuckBloodRatioM = this.SuckBloodRatioM;
            living.SuckBloodNumberM = this.SuckBloodNumberM;
            living.CriticalDamageM = this.CriticalDamageM;
            living.HealEffectM = this.HealEffectM;
            living.MoveSpeedM = this.MoveSpeedM;
            living.SpurtRatioM = this.SpurtRatioM;
            living.SpurtRangeM = this.SpurtRangeM;
            living.EnergyExtraM = this.EnergyExtraM;
            living.LinkDamageRatioM = this.LinkDamageRatioM;
            living.ReflectRateM = this.ReflectRateM;
            living.ReflectRatioM = this.ReflectRatioM;
            living.BlockNumberM = this.BlockNumberM;
            living.BlockPhyRateM = this.BlockPhyRateM;
            living.BlockManaRateM = this.BlockManaRateM;
            living.BlockPhyRatioM = this.BlockPhyRatioM;
            living.BlockManaRatioM = this.BlockManaRatioM;
            living.BlockPhyM = this.BlockPhyM;
            living.BlockManaM = this.BlockManaM;
            living.ReboundRateM = this.ReboundRateM;
            living.ReboundRatioM = this.ReboundRatioM;
            living.ControlledM = this.ControlledM;
            living.SilenceM = this.SilenceM;
            living.ForceMoveM = this.ForceMoveM;
            living.DisableAttackM = this.DisableAttackM;
            // Totals are copied after the M coefficients through a virtual method, so a subclass
            // can add or replace total values in the clone.
            this.CloneTotalAttr(living);
            #endregion

            // Skills and equipment are copied after the scalar values, one element clone at a
            // time, so the two objects share no skill or equipment instances.
            this.CloneSkill(living);

            this.CloneEquip(living);
            return living;
        }

        /// <summary>
        /// Copies each Total value one-to-one with no recalculation. The clone therefore reports
        /// the same totals even if its M values would produce different ones.
        /// </summary>
        protected virtual void CloneTotalAttr(LJGameLivingAbstarct living)
        {
            living.StrengthTotal = this.StrengthTotal;
            living.AgilityTotal = this.AgilityTotal;
            living.IntelligenceTotal = this.IntelligenceTotal;
            living.HealthTotal = this.HealthTotal;
            living.PhyAttactTotal = this.PhyAttactTotal;
            living.PhyArmorTotal = this.PhyArmorTotal;
            living.PhyCriticalTotal = this.PhyCriticalTotal;
            living.ManaAttactTotal = this.ManaAttactTotal;
            living.ManaResistancesTotal = this.ManaResistancesTotal;
            living.ManaCriticalTotal = this.ManaCriticalTotal;
            living.EnergyRecoveryTotal = this.EnergyRecoveryTotal;
            living.HealthRecoveryTotal = this.HealthRecoveryTotal;
            living.AttachSpeedTotal = this.AttachSpeedTotal;
            living.PhyHitTotal = this.PhyHitTotal;
            living.PhyDodgeTotal = this.PhyDodgeTotal;
            living.ManaHitTotal = this.ManaHitTotal;
            living.ManaDodgeTotal = this.ManaDodgeTotal;
            living.DecPhyArmorTotal = this.DecPhyArmorTotal;
            living.DecManaResistancesTotal = this.DecManaResistancesTotal;
            living.SuckBloodRatioTotal = this.SuckBloodRatioTotal;
            living.SuckBloodNumberTotal = this.SuckBloodNumberTotal;
            living.CriticalDamageTotal = this.CriticalDamageTotal;
            living.HealEffectTotal = this.HealEffectTotal;
            living.MoveSpeedTotal = this.MoveSpeedTotal;
            living.SpurtRatioTotal = this.SpurtRatioTotal;
            living.SpurtRangeTotal = this.SpurtRangeTotal;
            living.EnergyExtraTotal = this.EnergyExtraTotal;
            living.LinkDamageRatioTotal = this.LinkDamageRatioTotal;
            living.ReflectRateTotal = this.ReflectRateTotal;
            living.ReflectRatioTotal = this.ReflectRatioTotal;
            living.BlockNumberTotal = this.BlockNumberTotal;
            living.BlockPhyRateTotal = this.BlockPhyRateTotal;
            living.BlockManaRateTotal = this.BlockManaRateTotal;
            living.BlockPhyRatioTotal = this.BlockPhyRatioTotal;
            living.BlockManaRatioTotal = this.BlockManaRatioTotal;
            living.BlockPhyTotal = this.BlockPhyTotal;
            living.BlockManaTotal = this.BlockManaTotal;
            living.ReboundRateTotal = this.ReboundRateTotal;
            living.ReboundRatioTotal = this.ReboundRatioTotal;
            living.ControlledTotal = this.ControlledTotal;
            living.SilenceTotal = this.SilenceTotal;
            living.ForceMoveTotal = this.ForceMoveTotal;
            living.DisableAttackTotal = this.DisableAttackTotal;
        }
        /// <summary>
        /// Each skill is re-keyed by its cloned SkillId rather than by the source key. The target
        /// dictionary must not already contain any of those ids, or Add throws.
        /// </summary>
        protected virtual void CloneSkill(LJGameLivingAbstarct living)
        {
            foreach (var kv in this.Skills)
            {
                LJGameLivingSkill s = kv.Value.Clone();
                living.Skills.Add(s.SkillId, s);
            }
        }
        /// <summary>
        /// Each entry is re-keyed by its cloned Pos. As with skills, the target Equips must not
        /// already hold any of those slots, or Add throws.
        /// </summary>
        protected virtual void CloneEquip(LJGameLivingAbstarct living)
        {
            foreach (var kv in this.Equips)
            {
                LJGameLivingEquip e = kv.Value.Clone();
                living.Equips.Add(e.Pos, e);
            }
        }

        /// <summary>
        /// 增加专属属性
        /// </summary>
        /// <param name="attrTypes"></param>
        /// <param name="enhanceAttr"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        public virtual void AddExclusiveStrAttrValue(Dictionary<LJAttrTypeEnum, float> attrTypes, Dictionary<LJAttrTypeEnum, float> enhanceAttr, int percent)
        {
            // Values in attrTypes are added at face value. A null attrTypes dictionary is skipped,
            // and so is a null enhanceAttr.
            if (attrTypes != null)
            {
                foreach (KeyValuePair<LJAttrTypeEnum, float> item in attrTypes)
                {
                    this.AttrValue.AddValue(LJAttrCategoryEnum.Exclusive, item.Key, item.Value, null);
                }
            }
            // The enhancement set applies only when percent is positive. Zero or a negative
            // percent adds nothing from enhanceAttr.
            if (percent > 0 && enhanceAttr != null)
            {
                foreach (KeyValuePair<LJAttrTypeEnum, float> item in enhanceAttr)
                {
                    // percent is promoted to float before dividing by 100. For example, 200 with
                    // percent 15 gives 200 * 15 / 100 = 30, and 7 with percent 50 gives 3.5, with
                    // no integer truncation.
                    float value = item.Value * percent / 100.0f;
                    this.AttrValue.AddValue(LJAttrCategoryEnum.Exclusive, item.Key, value, null);
                }
            }
        }
        #endregion

        #region 服务器计算
        /// <summary>
        /// Refills health from HealthTotal by truncation, unlike Clone, which rounds. A HealthTotal
        /// of 1234.9 gives 1234 here but 1235 in Clone. Energy always returns to 0.
        /// </summary>
        public virtual void Reset()
        {
            this.CurHealth = (int)this.HealthTotal;
            this.CurEnergyPoint = 0;
        }
        private static Dictionary<string, int> attrMaps;
        #endregion
    }

    /// <summary>
    /// Per-combatant record of one skill. UpdateSkillInfo creates it, and Clone copies it as an
    /// independent object.
    /// </summary>
    [Serializable]
    public class LJGameLivingSkill
    {
        public Int32 SkillId { get; set; }

        public LJSkillTypeEnum SkillType { get; set; }
        public short Level { get; set; }

        public bool IsWar { get; set; }


        /// <summary>
        /// Copies all four properties into a new object, so changing Level on the copy leaves the
        /// source untouched.
        /// </summary>
        public LJGameLivingSkill Clone()
        {

            LJGameLivingSkill skill = new LJGameLivingSkill();
            skill.Level = this.Level;
            skill.SkillId = this.SkillId;
            skill.SkillType = this.SkillType;
            skill.IsWar = this.IsWar;
            return skill;
        }
    }
    /// <summary>
    /// One equipment entry per slot. Pos doubles as the Equips key, and Config is fixed once
    /// UpdateEquipInfo creates the entry.
    /// </summary>
    public class LJGameLivingEquip
    {
        public LJEquipmentPositionEnum Pos { get; set; }

        public int Config { get; set; }

        public Int32 Exp { get; set; }

        /// <summary>
        /// Field-by-field copy of slot, config and experience. CloneEquip uses it so the two
        /// combatants hold separate equipment objects.
        /// </summary>
        public LJGameLivingEquip Clone()
        {
            LJGameLivingEquip equip = new LJGameLivingEquip();
            equip.Pos = this.Pos;
            equip.Config = this.Config;
            equip.Exp = this.Exp;
            return equip;
        }
    }
}
