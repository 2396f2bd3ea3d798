/*
 * Holds one hero's state: identity, level, quality, star, fragment counts, equipment and skills by
 * slot, and a single attrs dictionary keyed by ushort that every stat property reads. Totals use
 * keys below 1000 and have setters. Growth values sit at 1000 plus the stat key, and base values,
 * where present, at 2000 plus it; both are read-only here. Every stat property indexes attrs
 * directly, so attrs must hold the needed keys before any is read. Eqipments and Skills return
 * fresh copies of the protected dictionaries, and IsEquipPrepare walks that copy to flag a hero
 * with an equipment slot ready to act on.
 */
using System.Collections.Generic;
using LogicBattleTool.Math;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 游戏内主角
    /// </summary>
    public class LJDtHero
    {
        /// <summary>
        /// Equipment per slot, stored as LJPDtEquipment; may be null, which Eqipments treats as no
        /// equipment.
        /// </summary>
        protected Dictionary<EquipPosEnum, LJPDtEquipment> eqipments;

        /// <summary>
        /// Skills per skill type; may be null, which Skills treats as no skills.
        /// </summary>
        protected Dictionary<SkillTypeEnum, LJPDtSkill> skills;

        /// <summary>
        /// Flat stat table behind every stat property. It starts null, so reading or writing any of
        /// them before it is assigned throws NullReferenceException. A missing key throws
        /// KeyNotFoundException on read, while a Total setter adds the key or overwrites it.
        /// </summary>
        protected Dictionary<ushort, float> attrs = null;

        protected Dictionary<ushort, float> curAddAttrs;

        public FightNumber Hp;

        public FightNumber Ep;

        public bool IsRebirth;

        /// <summary>
        /// 角色id
        /// </summary>
        public ushort Id { get; protected set; }
        /// <summary>
        /// 角色类型
        /// </summary>
        public LJDtHeroTab Tab { get; protected set; }

        /// <summary>
        /// 角色品阶
        /// </summary>
        public QualityEnum Quality { get; protected set; }

        /// <summary>
        /// 角色星级
        /// </summary>
        public StarEnum Star { get; protected set; }

        /// <summary>
        /// 当前星级碎片数量
        /// </summary>
        public int StarPiece { get; set; }

        /// <summary>
        /// 角色专属装备ID
        /// </summary>
        public int ExclusiveEquipID { get; set; }

        /// <summary>
        /// 角色专属装备品质
        /// </summary>
        public LJEquipmentEnum EquipmentQuality { get; set; }

        /// <summary>
        /// 角色天赋等级
        /// </summary>
        public int EngraveLevel { get; set; }

        /// <summary>
        /// 角色等级
        /// </summary>
        public ushort Level { get; protected set; }

        /// <summary>
        /// FightPower has a public setter, unlike FightPowerWithoutFumo and HealthWithoutFumo,
        /// which only this class or a subclass may set.
        /// </summary>
        public float FightPower { get; set; }

        public float FightPowerWithoutFumo { get; protected set; }

        /// <summary>
        /// 不带符魔的血量
        /// </summary>
        public float HealthWithoutFumo { get; protected set; }

        /// <summary>
        /// 角色经验
        /// </summary>
        public uint Exp { get; protected set; }

        /// <summary>
        /// Builds a new dictionary on every read, so adding or removing entries in the result
        /// leaves eqipments unchanged; each read allocates, so cache the result inside loops.
        /// </summary>
        public Dictionary<EquipPosEnum, LJDtEquipment> Eqipments
        {
            get
            {
                var ret = new Dictionary<EquipPosEnum, LJDtEquipment>();
                // A null eqipments yields an empty dictionary, never null.
                if (eqipments != null)
                {
                    foreach (var item in eqipments)
                    {
                        // Keys come from a dictionary and are already unique, so indexer
                        // assignment never overwrites here.
                        ret[item.Key] = item.Value;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Same copy-on-read pattern as Eqipments; a null skills gives an empty result.
        /// </summary>
        public Dictionary<SkillTypeEnum, LJDtSkill> Skills
        {
            get
            {
                var ret = new Dictionary<SkillTypeEnum, LJDtSkill>();
                if (skills != null)
                {
                    foreach (var item in skills)
                    {
                        ret[item.Key] = item.Value;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// 角色碎片当前数量
        /// </summary>
        public ushort CurFragmentCount { get; protected set; }

        /// <summary>
        /// 角色碎片合成所需数量
        /// </summary>
        public ushort TotalFragmentCount { get; protected set; }

        /// <summary>
        /// 角色攻击范围
        /// </summary>
        public byte AttackRange { get; protected set; }

        /// <summary>
        /// 等级最大经验
        /// </summary>
        public uint LevelMaxExp { get; protected set; }

        /// <summary>
        /// 布阵站位
        /// </summary>
        public ushort StandPosition { get; protected set; }

        /// <summary>
        /// 当前激活羁绊列表
        /// </summary>
        public List<int> AlreadyActiveContacts { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, unlike attrs, so it can be read and filled without prior
        /// setup.
        /// </summary>
        public Dictionary<int, int> Buffs = new Dictionary<int, int>();

        #region total attributes 最终属性
        /// <summary>
        /// 力量统点(攻防)
        /// </summary>
        public float StrengthTotal
        {
            get
            {
                // Primary stat keys are 1 strength, 2 agility, 3 intelligence, so intelligence
                // uses key 3 although it is declared before agility.
                return attrs[1];
            }
            set
            {
                // The setter writes straight into attrs; it does not recompute derived totals such
                // as HealthTotal, so callers must update those themselves.
                attrs[1] = value;
            }
        }

        /// <summary>
        /// 智力统点(魔攻)
        /// </summary>
        public float IntelligenceTotal
        {
            get
            {
                return attrs[3];
            }
            set
            {
                attrs[3] = value;
            }
        }

        /// <summary>
        /// 敏捷统点(生命)
        /// </summary>
        public float AgilityTotal
        {
            get
            {
                return attrs[2];
            }
            set
            {
                attrs[2] = value;
            }
        }

        /// <summary>
        /// 生命值
        /// </summary>
        public float HealthTotal
        {
            get
            {
                // Keys 11 to 20 hold the combat totals from health through attack speed; each base
                // value is at 2000 plus the key, for example HealthTotal 11 and Health 2011.
                return attrs[11];
            }
            set
            {
                attrs[11] = value;
            }
        }

        /// <summary>
        /// 普通攻击
        /// </summary>
        public float PhyAttactTotal
        {
            get
            {
                return attrs[12];
            }
            set
            {
                attrs[12] = value;
            }
        }

        /// <summary>
        /// 物理护甲
        /// </summary>
        public float PhyArmorTotal
        {
            get { return attrs[13]; }
            set { attrs[13] = value; }
        }

        /// <summary>
        /// 物理暴击
        /// </summary>
        public float PhyCriticalTotal
        {
            get { return attrs[14]; }
            set { attrs[14] = value; }
        }

        /// <summary>
        /// 魔法攻击
        /// </summary>
        public float ManaAttactTotal
        {
            get { return attrs[15]; }
            set { attrs[15] = value; }
        }

        /// <summary>
        /// 魔法抗性
        /// </summary>
        public float ManaResistancesTotal
        {
            get { return attrs[16]; }
            set { attrs[16] = value; }
        }

        /// <summary>
        /// 魔法暴击
        /// </summary>
        public float ManaCriticalTotal
        {
            get { return attrs[17]; }
            set { attrs[17] = value; }
        }
        /// <summary>
        /// 能量恢复速度
        /// </summary>
        public float EnergyRecoveryTotal
        {
            get { return attrs[18]; }
            set { attrs[18] = value; }
        }
        /// <summary>
        /// 生命恢复速度
        /// </summary>
        public float HealthRecoveryTotal
        {
            get { return attrs[19]; }
            set { attrs[19] = value; }
        }

        /// <summary>
        /// 攻击速度
        /// </summary>
        public float AttachSpeedTotal
        {
            get { return attrs[20]; }
            set { attrs[20] = value; }
        }

        /// <summary>
        /// 削弱物理护甲
        /// </summary>
        public float DecPhyArmorTotal
        {
            // The 100s keys do not follow declaration order: 101 to 104 are hit and dodge, 105 and
            // 106 the armor reductions, 107 onward lifesteal, critical damage, heal, splash, move
            // speed and extra energy.
            get { return attrs[105]; }
            set { attrs[105] = value; }
        }

        /// <summary>
        /// 削弱魔法护甲
        /// </summary>
        public float DecManaResistancesTotal
        {
            get { return attrs[106]; }
            set { attrs[106] = value; }
        }

        /// <summary>
        /// 生命吸取比例
        /// </summary>
        public float SuckBloodRatioTotal
        {
            get { return attrs[107]; }
            set { attrs[107] = value; }
        }

        /// <summary>
        /// 残血生命吸取
        /// </summary>
        public float SuckBloodNumberTotal
        {
            get { return attrs[108]; }
            set { attrs[108] = value; }
        }

        /// <summary>
        /// 暴击伤害
        /// </summary>
        public float CriticalDamageTotal
        {
            get { return attrs[109]; }
            set { attrs[109] = value; }
        }

        /// <summary>
        /// 物伤命中
        /// </summary>
        public float PhyHitTotal
        {
            get { return attrs[101]; }
            set { attrs[101] = value; }
        }

        /// <summary>
        /// 魔伤命中
        /// </summary>
        public float ManaHitTotal
        {
            get { return attrs[103]; }
            set { attrs[103] = value; }
        }

        /// <summary>
        /// 魔伤闪避
        /// </summary>
        public float ManaDodgeTotal
        {
            get { return attrs[104]; }
            set { attrs[104] = value; }
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        public float MoveSpeedTotal
        {
            get { return attrs[113]; }
            set { attrs[113] = value; }
        }

        /// <summary>
        /// 额外能量上限
        /// </summary>
        public float EnergyExtraTotal
        {
            get { return attrs[114]; }
            set { attrs[114] = value; }
        }

        /// <summary>
        /// 伤害闪避
        /// </summary>
        public float PhyDodgeTotal
        {
            // PhyDodge uses key 102, between physical hit 101 and magic hit 103, although it is
            // declared last in this group.
            get { return attrs[102]; }
            set { attrs[102] = value; }
        }

        /// <summary>
        /// 治疗效果
        /// </summary>
        public float HealEffectTotal
        {
            get { return attrs[110]; }
            set { attrs[110] = value; }
        }

        /// <summary>
        /// 溅射比例
        /// </summary>
        public float SputteringRatioTotal
        {
            get { return attrs[111]; }
            set { attrs[111] = value; }
        }

        /// <summary>
        ///溅射范围
        /// </summary>
        public float SputteringRangeTotal
        {
            get { return attrs[112]; }
            set { attrs[112] = value; }
        }

        /// <summary>
        /// 伤害链接比例
        /// </summary>
        public float LinkDamageRatioTotal
        {
            // Keys in the 200s exist only as totals; no base or growth property in this class
            // reads them.
            get { return attrs[201]; }
            set { attrs[201] = value; }
        }

        /// <summary>
        /// 反弹比率
        /// </summary>
        public float ReflectRateTotal
        {
            get { return attrs[202]; }
            set { attrs[202] = value; }
        }

        /// <summary>
        /// 反弹伤害
        /// </summary>
        public float ReflectRatioTotal
        {
            get { return attrs[203]; }
            set { attrs[203] = value; }
        }

        /// <summary>
        /// 格挡次数
        /// </summary>
        public float BlockNumberTotal
        {
            get { return attrs[204]; }
            set { attrs[204] = value; }
        }

        /// <summary>
        /// 物伤格挡
        /// </summary>
        public float BlockPhyTotal
        {
            // Block keys pair by kind: 205 and 206 are physical and magic rate, 207 and 208 the
            // ratios, 209 and 210 the amounts, so the physical key is always the odd one.
            get { return attrs[209]; }
            set { attrs[209] = value; }
        }

        /// <summary>
        /// 物伤格挡概率
        /// </summary>
        public float BlockPhyRateTotal
        {
            get { return attrs[205]; }
            set { attrs[205] = value; }
        }

        /// <summary>
        /// 物伤格挡比例
        /// </summary>
        public float BlockPhyRatioTotal
        {
            get { return attrs[207]; }
            set { attrs[207] = value; }
        }

        /// <summary>
        /// 魔伤格挡
        /// </summary>
        public float BlockManaTotal
        {
            get { return attrs[210]; }
            set { attrs[210] = value; }
        }

        /// <summary>
        /// 魔伤格挡概率
        /// </summary>
        public float BlockManaRateTotal
        {
            get { return attrs[206]; }
            set { attrs[206] = value; }
        }

        /// <summary>
        /// 魔伤格挡比例
        /// </summary>
        public float BlockManaRatioTotal
        {
            get { return attrs[208]; }
            set { attrs[208] = value; }
        }

        /// <summary>
        /// 反震概率
        /// </summary>
        public float ReboundRateTotal
        {
            get { return attrs[211]; }
            set { attrs[211] = value; }
        }

        /// <summary>
        /// 反震比例
        /// </summary>
        public float ReboundRatioTotal
        {
            get { return attrs[212]; }
            set { attrs[212] = value; }
        }

        /// <summary>
        /// 控制时间
        /// </summary>
        public float ControlledTotal
        {
            // Keys 301 to 304 hold the durations for control, silence, forced move and attack
            // lock; like the 200s they have only totals.
            get { return attrs[301]; }
            set { attrs[301] = value; }
        }

        /// <summary>
        /// 沉默时间
        /// </summary>
        public float SilenceTotal
        {
            get { return attrs[302]; }
            set { attrs[302] = value; }
        }

        /// <summary>
        /// 强制移动时间
        /// </summary>
        public float ForceMoveTotal
        {
            get { return attrs[303]; }
            set { attrs[303] = value; }
        }

        /// <summary>
        /// 禁止攻击时间
        /// </summary>
        public float DisableAttackTotal
        {
            get { return attrs[304]; }
            set { attrs[304] = value; }
        }

        #endregion
        /// <summary>
        /// 力量成长
        /// </summary>
        public float StrengthGrow
        {
            // Growth uses 1000 plus the primary key: 1001 strength, 1002 agility, 1003
            // intelligence. With no setters, only this class or a subclass can fill these, by
            // writing attrs directly.
            get
            {
                return attrs[1001];
            }
        }

        /// <summary>
        /// 智力成长
        /// </summary>
        public float IntelligenceGrow
        {
            get
            {
                return attrs[1003];
            }
        }

        /// <summary>
        /// 敏捷成长
        /// </summary>
        public float AgilityGrow
        {
            get
            {
                return attrs[1002];
            }
        }

        /// <summary>
        /// 力量
        /// </summary>
        public float Strength
        {
            get
            {
                // Base values mirror the totals at 2000 plus the key, e.g. Strength 2001 against
                // StrengthTotal 1, and are read-only.
                return attrs[2001];
            }
        }

        /// <summary>
        /// 智力
        /// </summary>
        public float Intelligence
        {
            get
            {
                return attrs[2003];
            }
        }

        /// <summary>
        /// 敏捷
        /// </summary>
        public float Agility
        {
            get
            {
                return attrs[2002];
            }
        }

        /// <summary>
        /// 生命值
        /// </summary>
        public float Health
        {
            get
            {
                return attrs[2011];
            }
        }

        /// <summary>
        /// 普通攻击
        /// </summary>
        public float PhyAttact
        {
            get
            {
                return attrs[2012];
            }
        }

        /// <summary>
        /// 物理护甲
        /// </summary>
        public float PhyArmor
        {
            get { return attrs[2013]; }
        }

        /// <summary>
        /// 物理暴击
        /// </summary>
        public float PhyCritical
        {
            get { return attrs[2014]; }
        }

        /// <summary>
        /// 魔法攻击
        /// </summary>
        public float ManaAttact
        {
            get { return attrs[2015]; }
        }

        /// <summary>
        /// 魔法抗性
        /// </summary>
        public float ManaResistances
        {
            get { return attrs[2016]; }
        }

        /// <summary>
        /// 魔法暴击
        /// </summary>
        public float ManaCritical
        {
            get { return attrs[2017]; }
        }
        /// <summary>
        /// 能量恢复速度
        /// </summary>
        public float EnergyRecovery
        {
            get { return attrs[2018]; }
        }
        /// <summary>
        /// 生命恢复速度
        /// </summary>
        public float HealthRecovery
        {
            get { return attrs[2019]; }
        }

        /// <summary>
        /// 攻击速度
        /// </summary>
        public float AttachSpeed
        {
            get { return attrs[2020]; }
        }

        /// <summary>
        /// 削弱物理护甲
        /// </summary>
        public float DecPhyArmor
        {
            // Keys 2101 to 2114 mirror the 100s totals key for key, for example PhyDodge 2102
            // against PhyDodgeTotal 102.
            get { return attrs[2105]; }
        }

        /// <summary>
        /// 削弱魔法护甲
        /// </summary>
        public float DecManaResistances
        {
            get { return attrs[2106]; }
        }

        /// <summary>
        /// 生命吸取比例
        /// </summary>
        public float SuckBloodRatio
        {
            get { return attrs[2107]; }
        }

        /// <summary>
        /// 残血生命吸取
        /// </summary>
        public float SuckBloodNumber
        {
            get { return attrs[2108]; }
        }

        /// <summary>
        /// 暴击伤害
        /// </summary>
        public float CriticalDamage
        {
            get { return attrs[2109]; }
        }

        /// <summary>
        /// 物伤命中
        /// </summary>
        public float PhyHit
        {
            get { return attrs[2101]; }
        }

        /// <summary>
        /// 魔伤命中
        /// </summary>
        public float ManaHit
        {
            get { return attrs[2103]; }
        }

        /// <summary>
        /// 魔伤闪避
        /// </summary>
        public float ManaDodge
        {
            get { return attrs[2104]; }
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        public float MoveSpeed
        {
            get { return attrs[2113]; }
        }

        /// <summary>
        /// 额外能量上限
        /// </summary>
        public float EnergyExtra
        {
            get { return attrs[2114]; }
        }

        /// <summary>
        /// 伤害闪避
        /// </summary>
        public float PhyDodge
        {
            get { return attrs[2102]; }
        }

        /// <summary>
        /// 治疗效果
        /// </summary>
        public float HealEffect
        {
            get { return attrs[2110]; }
        }

        /// <summary>
        /// 溅射比例
        /// </summary>
        public float SputteringRatio
        {
            get { return attrs[2111]; }
        }

        /// <summary>
        ///溅射范围
        /// </summary>
        public float SputteringRange
        {
            get { return attrs[2112]; }
        }
        /// <summary>
        /// True when the hero is within ten levels of the player and at least one slot can be
        /// equipped or created. Example: playerLevel 30 needs Level 20 or more. Since playerLevel
        /// minus 10 is computed as int, a playerLevel below 10 gives a negative bound that every
        /// hero meets.
        /// </summary>
        public bool IsEquipPrepare(ushort playerLevel)
        {
            // Iterates a fresh copy from Eqipments; with no equipment the loop never runs and the
            // result is false.
            foreach (var EquipPos in Eqipments)
            {
                // The level test does not depend on the slot, so it gives the same answer on every
                // pass; a hero below the bound ends with false after all slots.
                if (Level >= (playerLevel - 10))
                {
                    // Returns on the first slot in CanEquip or CanCreate; any other state moves on
                    // to the next slot.
                    if (EquipPos.Value.EquipState == EquipStateEnum.CanEquip || EquipPos.Value.EquipState == EquipStateEnum.CanCreate)
                        return true;
                }
            }
            return false;
        }

    }
}
