/*
 * Models the combat attributes of a fighting unit by overriding the abstract members of
 * LJGameLivingAbstarct. Most members are plain auto-properties. The Total properties work
 * differently. Each keeps a stored part in a private field, and every read adds the entry of the
 * same attribute kind from AttrValue. A write replaces only the stored part, so a total follows
 * later changes to AttrValue without being set again. Create supplies a fresh instance of this
 * class, and CloneTotalAttr writes this unit's current summed totals into another instance's
 * stored fields.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.MercenarySoldier2.Domain
{
    ///=====================================================
    /// @Description
    /// 战斗角色基类（无视野信息）
    ///======================================================
    public class LJWarGameliving : LJGameLivingAbstarct
    {
        /// <summary>
        /// The 43 private fields from here down hold only the stored part of each Total property.
        /// The getter adds the AttrValue entry on top, and the setter overwrites the field. For
        /// example, with mStrengthTotal at 100 and an AttrValue strength entry of 20, StrengthTotal
        /// reads 120. Assigning StrengthTotal = 150 then sets the field to 150, so the next read
        /// gives 170, not 150. Each field is 0 until its property is set.
        /// </summary>
        private float mStrengthTotal;//自带力量可作为数学计算，刷新后再相加
        private float mIntelligenceTotal;
        private float mAgilityTotal;
        private float mHealthTotal;
        /// <summary>
        /// The physical attack, armor and critical stored parts. The matching PhyAttactM, PhyArmorM
        /// and PhyCriticalM properties are separate values, and no total getter reads them.
        /// </summary>
        private float mPhyAttactTotal;
        private float mPhyArmorTotal;
        private float mPhyCriticalTotal;
        private float mManaAttactTotal;
        private float mManaResistancesTotal;
        private float mManaCriticalTotal;
        private float mEnergyRecoveryTotal;
        private float mHealthRecoveryTotal;
        private float mAttachSpeedTotal;
        private float mDecPhyArmorTotal;
        private float mDecManaResistancesTotal;
        /// <summary>
        /// Two lifesteal stored parts: the probability and the ratio, following the summaries on
        /// SuckBloodRatioM and SuckBloodNumberM.
        /// </summary>
        private float mSuckBloodRatioTotal;
        private float mSuckBloodNumberTotal;
        private float mCriticalDamageTotal;
        private float mPhyHitTotal;
        private float mManaHitTotal;
        private float mManaDodgeTotal;
        private float mMoveSpeedTotal;
        private float mPhyDodgeTotal;
        private float mHealEffectTotal;
        private float mSpurtRatioTotal;
        private float mSpurtRangeTotal;
        private float mEnergyExtraTotal;
        private float mLinkDamageRatioTotal;
        private float mReflectRateTotal;
        private float mReflectRatioTotal;
        /// <summary>
        /// The block fields are a count followed by a physical and a magic group. Each group has a
        /// value, a probability and a reduction, giving seven block totals in all.
        /// </summary>
        private float mBlockNumberTotal;
        private float mBlockPhyTotal;
        private float mBlockPhyRateTotal;
        private float mBlockPhyRatioTotal;
        private float mBlockManaTotal;
        private float mBlockManaRateTotal;
        private float mBlockManaRatioTotal;
        private float mReboundRateTotal;
        private float mReboundRatioTotal;
        /// <summary>
        /// The last four fields back the resistance totals for control, silence, forced movement
        /// and disarm.
        /// </summary>
        private float mControlledTotal;
        private float mSilenceTotal;
        private float mForceMoveTotal;
        private float mDisableAttackTotal;

        /// <summary>
        /// 等级
        /// </summary>
        public override short Level { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public override LJStarEnum Star { get; set; }
        /// <summary>
        /// 品质
        /// </summary>
        public override LJQualityEnum Quality { get; set; }
        /// <summary>
        /// 升星熟练度
        /// </summary>
        public override ushort StarFloor { get; set; }
        /// <summary>
        /// 额外装备
        /// </summary>
        public override LJEquipmentEnum ExEquipmentEnum { get; set; }
        /// <summary>
        /// 额外装备强化
        /// </summary>
        public override int ExStrengthRank { get; set; }
        /// <summary>
        /// 成长率类型
        /// </summary>
        public override LJProfessionEnumType Profession { get; set; }
        /// <summary>
        /// 攻击范围
        /// </summary>
        public override byte AttackRange { get; set; }
        /// <summary>
        /// 当前人物血量
        /// </summary>
        public override int CurHealth { get; set; }
        /// <summary>
        /// 角色连击值
        /// </summary>
        public override int CurEnergyPoint { get; set; }
        /// <summary>
        /// 基础系数力量
        /// </summary>
        public override float StrengthBase { get; set; }
        /// <summary>
        /// 基础系数智力
        /// </summary>
        public override float IntelligenceBase { get; set; }
        /// <summary>
        /// 基础系数敏捷
        /// </summary>
        public override float AgilityBase { get; set; }
        /// <summary>
        /// 人物力量
        /// </summary>
        public override float Strength { get; set; }
        /// <summary>
        /// 人物智力
        /// </summary>
        public override float Intelligence { get; set; }
        /// <summary>
        /// 人物敏捷
        /// </summary>
        public override float Agility { get; set; }
        /// <summary>
        /// 装备百分比力量
        /// </summary>
        public override float StrengthM { get; set; }
        /// <summary>
        /// 装备百分比智力
        /// </summary>
        public override float IntelligenceM { get; set; }
        /// <summary>
        /// 装备百分比敏捷
        /// </summary>
        public override float AgilityM { get; set; }
        /// <summary>
        /// 人物生命值
        /// </summary>
        public override float HealthM { get; set; }
        /// <summary>
        /// 人物物理攻击
        /// </summary>
        public override float PhyAttactM { get; set; }
        /// <summary>
        /// 人物物理防御
        /// </summary>
        public override float PhyArmorM { get; set; }
        /// <summary>
        /// 人物物理暴击
        /// </summary>
        public override float PhyCriticalM { get; set; }
        /// <summary>
        /// 人物魔法攻击
        /// </summary>
        public override float ManaAttactM { get; set; }
        /// <summary>
        /// 人物魔法抗性
        /// </summary>
        public override float ManaResistancesM { get; set; }
        /// <summary>
        /// 人物魔法暴击
        /// </summary>
        public override float ManaCriticalM { get; set; }
        /// <summary>
        /// 人物连击力恢复(2秒)
        /// </summary>
        public override float EnergyRecoveryM { get; set; }
        /// <summary>
        /// 人物生命回复（2秒）
        /// </summary>
        public override float HealthRecoveryM { get; set; }
        /// <summary>
        /// 攻击速度
        /// </summary>
        public override float AttachSpeedM { get; set; }
        /// <summary>
        /// 护甲破甲
        /// </summary>
        public override float DecPhyArmorM { get; set; }
        /// <summary>
        /// 魔抗破魔
        /// </summary>
        public override float DecManaResistancesM { get; set; }
        /// <summary>
        /// 物理攻击吸血概率
        /// </summary>
        public override float SuckBloodRatioM { get; set; }
        /// <summary>
        /// 物理攻击吸血比率
        /// </summary>
        public override float SuckBloodNumberM { get; set; }
        /// <summary>
        /// 暴击伤害倍数
        /// </summary>
        public override float CriticalDamageM { get; set; }
        /// <summary>
        /// 物理命中
        /// </summary>
        public override float PhyHitM { get; set; }
        /// <summary>
        /// 魔法命中
        /// </summary>
        public override float ManaHitM { get; set; }
        /// <summary>
        /// 魔法闪避
        /// </summary>
        public override float ManaDodgeM { get; set; }
        /// <summary>
        /// 移动速度
        /// </summary>
        public override float MoveSpeedM { get; set; }
        /// <summary>
        /// 物理闪避
        /// </summary>
        public override float PhyDodgeM { get; set; }
        /// <summary>
        /// 治疗效果
        /// </summary>
        public override float HealEffectM { get; set; }
        /// <summary>
        /// 终结爆发概率
        /// </summary>
        public override float SpurtRatioM { get; set; }
        /// <summary>
        /// 终结爆发范围
        /// </summary>
        public override float SpurtRangeM { get; set; }
        /// <summary>
        /// 连击力获得量
        /// </summary>
        public override float EnergyExtraM { get; set; }
        /// <summary>
        /// 连带伤害比
        /// </summary>
        public override float LinkDamageRatioM { get; set; }
        /// <summary>
        /// 反射伤害概率
        /// </summary>
        public override float ReflectRateM { get; set; }
        /// <summary>
        /// 反射伤害比
        /// </summary>
        public override float ReflectRatioM { get; set; }
        /// <summary>
        /// 格挡打断次数
        /// </summary>
        public override float BlockNumberM { get; set; }
        /// <summary>
        /// 物理格挡
        /// </summary>
        public override float BlockPhyM { get; set; }
        /// <summary>
        /// 物理格挡概率
        /// </summary>
        public override float BlockPhyRateM { get; set; }
        /// <summary>
        /// 物理格挡减伤
        /// </summary>
        public override float BlockPhyRatioM { get; set; }
        /// <summary>
        /// 魔法格挡
        /// </summary>
        public override float BlockManaM { get; set; }
        /// <summary>
        /// 魔法格挡概率
        /// </summary>
        public override float BlockManaRateM { get; set; }
        /// <summary>
        /// 魔法格挡减伤
        /// </summary>
        public override float BlockManaRatioM { get; set; }
        /// <summary>
        /// 反击概率
        /// </summary>
        public override float ReboundRateM { get; set; }
        /// <summary>
        /// 反击增幅
        /// </summary>
        public override float ReboundRatioM { get; set; }
        /// <summary>
        /// 控制抗性
        /// </summary>
        public override float ControlledM { get; set; }
        /// <summary>
        /// 禁言抗性
        /// </summary>
        public override float SilenceM { get; set; }
        /// <summary>
        /// 变位抗性
        /// </summary>
        public override float ForceMoveM { get; set; }
        /// <summary>
        /// 缴械抗性
        /// </summary>
        public override float DisableAttackM { get; set; }
        /// <summary>
        /// 力量总量
        /// </summary>
        public override float StrengthTotal
        {
            // The sum is computed on every read and nothing is cached, so a change to AttrValue's
            // strength entry shows up at the next read.
            get { return this.mStrengthTotal + this.AttrValue.GetValue(LJAttrTypeEnum.Strength); }
            // The setter never touches AttrValue. If the assigned value already includes
            // AttrValue's share, that share is counted twice on the next read: assigning 120 while
            // the entry is 20 reads back 140.
            set { this.mStrengthTotal = value; }
        }
        /// <summary>
        /// 智力总量
        /// </summary>
        public override float IntelligenceTotal
        {
            // The same stored-plus-AttrValue pattern as StrengthTotal, keyed on
            // LJAttrTypeEnum.Intelligence.
            get { return this.mIntelligenceTotal + this.AttrValue.GetValue(LJAttrTypeEnum.Intelligence); }
            set { this.mIntelligenceTotal = value; }
        }
        /// <summary>
        /// 敏捷总量
        /// </summary>
        public override float AgilityTotal
        {
            get { return this.mAgilityTotal + this.AttrValue.GetValue(LJAttrTypeEnum.Agility); }
            set { this.mAgilityTotal = value; }
        }
        /// <summary>
        /// 生命总量
        /// </summary>
        public override float HealthTotal
        {
            // Reading the health total does not involve CurHealth, which is a separate
            // auto-property with its own value.
            get { return this.mHealthTotal + this.AttrValue.GetValue(LJAttrTypeEnum.Health); }
            set { this.mHealthTotal = value; }
        }
        /// <summary>
        /// 物理攻击总量
        /// </summary>
        public override float PhyAttactTotal
        {
            get { return this.mPhyAttactTotal + this.AttrValue.GetValue(LJAttrTypeEnum.PhyAttact); }
            set { this.mPhyAttactTotal = value; }
        }
        /// <summary>
        /// 物理防御总量
        /// </summary>
        public override float PhyArmorTotal
        {
            get { return this.mPhyArmorTotal + this.AttrValue.GetValue(LJAttrTypeEnum.PhyArmor); }
            set { this.mPhyArmorTotal = value; }
        }
        /// <summary>
        /// 物理暴击
        /// </summary>
        public override float PhyCriticalTotal
        {
            get { return this.mPhyCriticalTotal + this.AttrValue.GetValue(LJAttrTypeEnum.PhyCritical); }
            set { this.mPhyCriticalTotal = value; }
        }
        /// <summary>
        /// 魔法攻击总量
        /// </summary>
        public override float ManaAttactTotal
        {
            get { return this.mManaAttactTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ManaAttact); }
            set { this.mManaAttactTotal = value; }
        }
        /// <summary>
        /// 魔法抗性总量
        /// </summary>
        public override float ManaResistancesTotal
        {
            get { return this.mManaResistancesTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ManaResistances); }
            set { this.mManaResistancesTotal = value; }
        }
        /// <summary>
        /// 魔法暴击
        /// </summary>
        public override float ManaCriticalTotal
        {
            get { return this.mManaCriticalTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ManaCritical); }
            set { this.mManaCriticalTotal = value; }
        }
        /// <summary>
        /// 能量恢复
        /// </summary>
        public override float EnergyRecoveryTotal
        {
            get { return this.mEnergyRecoveryTotal + this.AttrValue.GetValue(LJAttrTypeEnum.EnergyRecovery); }
            set { this.mEnergyRecoveryTotal = value; }
        }
        /// <summary>
        /// 生命恢复
        /// </summary>
        public override float HealthRecoveryTotal
        {
            get { return this.mHealthRecoveryTotal + this.AttrValue.GetValue(LJAttrTypeEnum.HealthRecovery); }
            set { this.mHealthRecoveryTotal = value; }
        }
        /// <summary>
        /// 攻击速度
        /// </summary>
        public override float AttachSpeedTotal
        {
            get { return this.mAttachSpeedTotal + this.AttrValue.GetValue(LJAttrTypeEnum.AttachSpeed); }
            set { this.mAttachSpeedTotal = value; }
        }
        /// <summary>
        /// 护甲穿透
        /// </summary>
        public override float DecPhyArmorTotal
        {
            get { return this.mDecPhyArmorTotal + this.AttrValue.GetValue(LJAttrTypeEnum.DecPhyArmor); }
            set { this.mDecPhyArmorTotal = value; }
        }
        /// <summary>
        /// 魔抗穿透
        /// </summary>
        public override float DecManaResistancesTotal
        {
            get { return this.mDecManaResistancesTotal + this.AttrValue.GetValue(LJAttrTypeEnum.DecManaResistances); }
            set { this.mDecManaResistancesTotal = value; }
        }
        /// <summary>
        /// 物攻吸血概率
        /// </summary>
        public override float SuckBloodRatioTotal
        {
            get { return this.mSuckBloodRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.SuckBloodRatio); }
            set { this.mSuckBloodRatioTotal = value; }
        }
        /// <summary>
        /// 物攻吸血比率
        /// </summary>
        public override float SuckBloodNumberTotal
        {
            get { return this.mSuckBloodNumberTotal + this.AttrValue.GetValue(LJAttrTypeEnum.SuckBloodNumber); }
            set { this.mSuckBloodNumberTotal = value; }
        }
        /// <summary>
        /// 暴击伤害倍数
        /// </summary>
        public override float CriticalDamageTotal
        {
            get { return this.mCriticalDamageTotal + this.AttrValue.GetValue(LJAttrTypeEnum.CriticalDamage); }
            set { this.mCriticalDamageTotal = value; }
        }
        /// <summary>
        /// 物理命中
        /// </summary>
        public override float PhyHitTotal
        {
            get { return this.mPhyHitTotal + this.AttrValue.GetValue(LJAttrTypeEnum.PhyHit); }
            set { this.mPhyHitTotal = value; }
        }

        /// <summary>
        /// Magic hit total: the stored mManaHitTotal plus the ManaHit entry of AttrValue. This and
        /// the following totals have no summary but follow the same pattern.
        /// </summary>
        public override float ManaHitTotal
        {
            // Evaluated fresh on each call, so two reads can differ if AttrValue changes between
            // them.
            get { return this.mManaHitTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ManaHit); }
            set { this.mManaHitTotal = value; }
        }

        /// <summary>
        /// Magic dodge total, the counterpart of ManaHitTotal: the stored part plus AttrValue's
        /// ManaDodge entry, recomputed on each read.
        /// </summary>
        public override float ManaDodgeTotal
        {
            get { return this.mManaDodgeTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ManaDodge); }
            set { this.mManaDodgeTotal = value; }
        }

        /// <summary>
        /// Move speed total. With a stored 5 and an AttrValue entry of 1.5, this reads 6.5.
        /// </summary>
        public override float MoveSpeedTotal
        {
            get { return this.mMoveSpeedTotal + this.AttrValue.GetValue(LJAttrTypeEnum.MoveSpeed); }
            set { this.mMoveSpeedTotal = value; }
        }

        /// <summary>
        /// Physical dodge total. CloneTotalAttr copies it right after PhyHitTotal rather than in
        /// this position, which makes no difference because each copy assignment is independent.
        /// </summary>
        public override float PhyDodgeTotal
        {
            get { return this.mPhyDodgeTotal + this.AttrValue.GetValue(LJAttrTypeEnum.PhyDodge); }
            set { this.mPhyDodgeTotal = value; }
        }

        /// <summary>
        /// Heal effect total. The stored part is whatever was last assigned through this property
        /// or copied in by CloneTotalAttr.
        /// </summary>
        public override float HealEffectTotal
        {
            get { return this.mHealEffectTotal + this.AttrValue.GetValue(LJAttrTypeEnum.HealEffect); }
            set { this.mHealEffectTotal = value; }
        }

        /// <summary>
        /// Spurt probability total, built from mSpurtRatioTotal plus AttrValue's SpurtRatio entry.
        /// </summary>
        public override float SpurtRatioTotal
        {
            get { return this.mSpurtRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.SpurtRatio); }
            set { this.mSpurtRatioTotal = value; }
        }

        /// <summary>
        /// Spurt range total. The result is a plain float addition with no rounding or clamping.
        /// </summary>
        public override float SpurtRangeTotal
        {
            get { return this.mSpurtRangeTotal + this.AttrValue.GetValue(LJAttrTypeEnum.SpurtRange); }
            set { this.mSpurtRangeTotal = value; }
        }

        /// <summary>
        /// Energy gain total. No lower bound is applied, so a negative AttrValue entry brings the
        /// result below the stored part.
        /// </summary>
        public override float EnergyExtraTotal
        {
            get { return this.mEnergyExtraTotal + this.AttrValue.GetValue(LJAttrTypeEnum.EnergyExtra); }
            set { this.mEnergyExtraTotal = value; }
        }

        /// <summary>
        /// Link damage ratio total: the stored ratio plus AttrValue's LinkDamageRatio entry.
        /// </summary>
        public override float LinkDamageRatioTotal
        {
            get { return this.mLinkDamageRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.LinkDamageRatio); }
            set { this.mLinkDamageRatioTotal = value; }
        }

        /// <summary>
        /// Reflect probability total. It pairs with ReflectRatioTotal below, but each is summed on
        /// its own.
        /// </summary>
        public override float ReflectRateTotal
        {
            get { return this.mReflectRateTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ReflectRate); }
            set { this.mReflectRateTotal = value; }
        }

        /// <summary>
        /// Reflect ratio total. It is read independently of ReflectRateTotal, so one can be nonzero
        /// while the other is zero.
        /// </summary>
        public override float ReflectRatioTotal
        {
            get { return this.mReflectRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ReflectRatio); }
            set { this.mReflectRatioTotal = value; }
        }

        /// <summary>
        /// Block count total, the number of block interrupts per BlockNumberM's summary. It is kept
        /// as a float like every other total.
        /// </summary>
        public override float BlockNumberTotal
        {
            get { return this.mBlockNumberTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockNumber); }
            set { this.mBlockNumberTotal = value; }
        }

        /// <summary>
        /// Physical block total: the stored part plus AttrValue's BlockPhy entry.
        /// </summary>
        public override float BlockPhyTotal
        {
            get { return this.mBlockPhyTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockPhy); }
            set { this.mBlockPhyTotal = value; }
        }

        /// <summary>
        /// Physical block probability total. No cap is applied when the two parts are added.
        /// </summary>
        public override float BlockPhyRateTotal
        {
            get { return this.mBlockPhyRateTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockPhyRate); }
            set { this.mBlockPhyRateTotal = value; }
        }

        /// <summary>
        /// Physical block reduction total, the stored part plus AttrValue's BlockPhyRatio entry.
        /// </summary>
        public override float BlockPhyRatioTotal
        {
            get { return this.mBlockPhyRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockPhyRatio); }
            set { this.mBlockPhyRatioTotal = value; }
        }

        /// <summary>
        /// Magic block total, mirroring BlockPhyTotal on the magic side.
        /// </summary>
        public override float BlockManaTotal
        {
            get { return this.mBlockManaTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockMana); }
            set { this.mBlockManaTotal = value; }
        }

        /// <summary>
        /// Magic block probability total: the stored part plus AttrValue's BlockManaRate entry.
        /// </summary>
        public override float BlockManaRateTotal
        {
            get { return this.mBlockManaRateTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockManaRate); }
            set { this.mBlockManaRateTotal = value; }
        }

        /// <summary>
        /// Magic block reduction total, the magic-side match of BlockPhyRatioTotal.
        /// </summary>
        public override float BlockManaRatioTotal
        {
            get { return this.mBlockManaRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.BlockManaRatio); }
            set { this.mBlockManaRatioTotal = value; }
        }

        /// <summary>
        /// Counterattack probability total: the stored part plus AttrValue's ReboundRate entry.
        /// </summary>
        public override float ReboundRateTotal
        {
            get { return this.mReboundRateTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ReboundRate); }
            set { this.mReboundRateTotal = value; }
        }

        /// <summary>
        /// Counterattack boost total, read separately from ReboundRateTotal.
        /// </summary>
        public override float ReboundRatioTotal
        {
            get { return this.mReboundRatioTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ReboundRatio); }
            set { this.mReboundRatioTotal = value; }
        }

        /// <summary>
        /// Control resistance total, the first of the four resistance totals that close the list.
        /// </summary>
        public override float ControlledTotal
        {
            get { return this.mControlledTotal + this.AttrValue.GetValue(LJAttrTypeEnum.Controlled); }
            set { this.mControlledTotal = value; }
        }

        /// <summary>
        /// Silence resistance total: the stored part plus AttrValue's Silence entry.
        /// </summary>
        public override float SilenceTotal
        {
            get { return this.mSilenceTotal + this.AttrValue.GetValue(LJAttrTypeEnum.Silence); }
            set { this.mSilenceTotal = value; }
        }

        /// <summary>
        /// Forced-move resistance total: the stored part plus AttrValue's ForceMove entry.
        /// </summary>
        public override float ForceMoveTotal
        {
            get { return this.mForceMoveTotal + this.AttrValue.GetValue(LJAttrTypeEnum.ForceMove); }
            set { this.mForceMoveTotal = value; }
        }

        /// <summary>
        /// Disarm resistance total. It is the last total property and the last field that
        /// CloneTotalAttr copies.
        /// </summary>
        public override float DisableAttackTotal
        {
            get { return this.mDisableAttackTotal + this.AttrValue.GetValue(LJAttrTypeEnum.DisableAttack); }
            set { this.mDisableAttackTotal = value; }
        }

        /// <summary>
        /// Returns a new, empty LJWarGameliving. Its stored totals start at 0 and its
        /// auto-properties at their defaults, so nothing from this instance carries over.
        /// </summary>
        public override LJGameLivingAbstarct Create()
        {
            return new LJWarGameliving();
        }

        /// <summary>
        /// Copies this unit's current totals into living's private fields. Each right-hand side is
        /// a property read, so the value written is this unit's stored part plus its AttrValue
        /// entry. On the copy that sum becomes the stored part, and the copy's getter adds the
        /// copy's own AttrValue entry on top. Example: a stored 100 and an entry of 20 here give
        /// the copy a stored 120. Only the 43 total fields are written; this method leaves Level,
        /// the M values and the other auto-properties untouched.
        /// </summary>
        protected override void CloneTotalAttr(LJGameLivingAbstarct living)
        {
            // The as cast yields null when living is not an LJWarGameliving, and the next line
            // then throws a NullReferenceException. Callers must therefore pass an instance of
            // this class, such as one made by Create.
            LJWarGameliving newLiving = living as LJWarGameliving;
            // The fields are written directly rather than through the setters, which has the same
            // effect because each setter only assigns its field.
            newLiving.mStrengthTotal = StrengthTotal;
            newLiving.mAgilityTotal = AgilityTotal;
            newLiving.mIntelligenceTotal = IntelligenceTotal;
            newLiving.mHealthTotal = HealthTotal;
            newLiving.mPhyAttactTotal = PhyAttactTotal;
            newLiving.mPhyArmorTotal = PhyArmorTotal;
            newLiving.mPhyCriticalTotal = PhyCriticalTotal;
            newLiving.mManaAttactTotal = ManaAttactTotal;
            newLiving.mManaResistancesTotal = ManaResistancesTotal;
            newLiving.mManaCriticalTotal = ManaCriticalTotal;
            newLiving.mEnergyRecoveryTotal = EnergyRecoveryTotal;
            newLiving.mHealthRecoveryTotal = HealthRecoveryTotal;
            newLiving.mAttachSpeedTotal = AttachSpeedTotal;
            // The copy order differs from the declaration order. No assignment depends on
            // another's result, because each property reads only its own field, so the order has
            // no effect even when living is this same instance.
            newLiving.mPhyHitTotal = PhyHitTotal;
            newLiving.mPhyDodgeTotal = PhyDodgeTotal;
            newLiving.mManaHitTotal = ManaHitTotal;
            newLiving.mManaDodgeTotal = ManaDodgeTotal;
            newLiving.mDecPhyArmorTotal = DecPhyArmorTotal;
            newLiving.mDecManaResistancesTotal = DecManaResistancesTotal;
            newLiving.mSuckBloodRatioTotal = SuckBloodRatioTotal;
            newLiving.mSuckBloodNumberTotal = SuckBloodNumberTotal;
            newLiving.mCriticalDamageTotal = CriticalDamageTotal;
            newLiving.mHealEffectTotal = HealEffectTotal;
            newLiving.mMoveSpeedTotal = MoveSpeedTotal;
            newLiving.mSpurtRatioTotal = SpurtRatioTotal;
            newLiving.mSpurtRangeTotal = SpurtRangeTotal;
            newLiving.mEnergyExtraTotal = EnergyExtraTotal;
            newLiving.mLinkDamageRatioTotal = LinkDamageRatioTotal;
            newLiving.mReflectRateTotal = ReflectRateTotal;
            newLiving.mReflectRatioTotal = ReflectRatioTotal;
            newLiving.mBlockNumberTotal = BlockNumberTotal;
            newLiving.mBlockPhyRateTotal = BlockPhyRateTotal;
            newLiving.mBlockManaRateTotal = BlockManaRateTotal;
            newLiving.mBlockPhyRatioTotal = BlockPhyRatioTotal;
            newLiving.mBlockManaRatioTotal = BlockManaRatioTotal;
            newLiving.mBlockPhyTotal = BlockPhyTotal;
            newLiving.mBlockManaTotal = BlockManaTotal;
            newLiving.mReboundRateTotal = ReboundRateTotal;
            newLiving.mReboundRatioTotal = ReboundRatioTotal;
            newLiving.mControlledTotal = ControlledTotal;
            newLiving.mSilenceTotal = SilenceTotal;
            newLiving.mForceMoveTotal = ForceMoveTotal;
            // Each of the 43 fields declared at the top gets exactly one assignment here. A newly
            // added total field needs its own line here too, or the copy keeps whatever value it
            // held before.
            newLiving.mDisableAttackTotal = DisableAttackTotal;
        }

    }
}
