/*
 * Enumerations for protocol data: account and app-login kinds, attribute categories and types,
 * battle reports, boxes, alliance jobs, worship, join settings, war records, world enroll and war
 * states, chat channels, condition checks and character types. Explicit values are fixed numbers,
 * while members without one count up from the member before, so inserting a member can shift the
 * ones after it.
 */
using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    #region eg. LJAccountTypeEnum

    /// <summary>
    /// 账号类型
    /// </summary>
    public enum LJAccountTypeEnum
    {
        GameCenter = 1,
        Google = 2,
        /// <summary>
        /// FacebookId, DeviceId, Guid and Steam take 3 to 6 by order, and 7 and 8 are unused before
        /// Amazon = 9.
        /// </summary>
        FacebookId,
        DeviceId,
        Guid,
        Steam,
        Amazon = 9
    }

    /// <summary>
    /// Mac, IDFA and IDFV are the single bits 1, 2 and 4.
    /// </summary>
    public enum LJAppLoginEnum
    {
        Mac=1,
        IDFA=2,
        IDFV=4,
        /// <summary>
        /// 6 is 2 | 4, both the IDFA and IDFV bits, so a bitwise test for either bit also matches
        /// it.
        /// </summary>
        IDFAV=6 //idfa和idfv同时有
    }

    #endregion

    /// <summary>
    /// 3 is not assigned; the other categories are fixed from 1 to 8.
    /// </summary>
    public enum LJAttrCategoryEnum
    {
        Quality = 1,
        Equipment = 2,
        Skill = 4,
        Star = 5,
        Exclusive = 6,
        Technology = 7,
        HeroContact = 8
    }

    #region eg. LJAttrTypeEnum

    /// <summary>
    /// 属性类型
    /// </summary>
    public enum LJAttrTypeEnum
    {
        /// <summary>
        /// Base attributes fill five bands: 1 to 3, 11 to 20, 101 to 114, 201 to 212 and 301 to
        /// 304. Each band is opened by an explicit value and filled one per member.
        /// </summary>
        Strength = 1,
        Agility,
        Intelligence,
        Health = 11,
        PhyAttact,
        PhyArmor,
        PhyCritical,
        ManaAttact,
        ManaResistances,
        ManaCritical,
        EnergyRecovery,
        HealthRecovery,
        AttachSpeed,
        PhyHit = 101,
        PhyDodge,
        ManaHit,
        ManaDodge,
        DecPhyArmor,
        DecManaResistances,
        SuckBloodRatio,
        SuckBloodNumber,
        CriticalDamage,
        HealEffect,
        SpurtRatio,
        SpurtRange,
        MoveSpeed,
        EnergyExtra,
        LinkDamageRatio = 201,
        ReflectRate,
        ReflectRatio,
        BlockNumber,
        BlockPhyRate,
        BlockManaRate,
        BlockPhyRatio,
        BlockManaRatio,
        BlockPhy,
        BlockMana,
        ReboundRate,
        ReboundRatio,
        Controlled = 301,
        Silence,
        ForceMove,
        DisableAttack,
        /// <summary>
        /// Each M member is its base member plus 5000, in the same order, so PhyAttact 12 gives
        /// PhyAttactM 5012 and Controlled 301 gives ControlledM 5301.
        /// </summary>
        StrengthM = 5001,
        AgilityM,
        IntelligenceM,
        HealthM = 5011,
        PhyAttactM,
        PhyArmorM,
        PhyCriticalM,
        ManaAttactM,
        ManaResistancesM,
        ManaCriticalM,
        EnergyRecoveryM,
        HealthRecoveryM,
        AttachSpeedM,
        PhyHitM = 5101,
        PhyDodgeM,
        ManaHitM,
        ManaDodgeM,
        DecPhyArmorM,
        DecManaResistancesM,
        SuckBloodRatioM,
        SuckBloodNumberM,
        CriticalDamageM,
        HealEffectM,
        SpurtRatioM,
        SpurtRangeM,
        MoveSpeedM,
        EnergyExtraM,
        LinkDamageRatioM = 5201,
        ReflectRateM,
        ReflectRatioM,
        BlockNumberM,
        BlockPhyRateM,
        BlockManaRateM,
        BlockPhyRatioM,
        BlockManaRatioM,
        BlockPhyM,
        BlockManaM,
        ReboundRateM,
        ReboundRatioM,
        ControlledM = 5301,
        SilenceM,
        ForceMoveM,
        DisableAttackM,
        /// <summary>
        /// Each Total member is its base member plus 6000, so PhyAttactTotal is 6012.
        /// </summary>
        StrengthTotal = 6001,
        AgilityTotal,
        IntelligenceTotal,
        HealthTotal = 6011,
        PhyAttactTotal,
        PhyArmorTotal,
        PhyCriticalTotal,
        ManaAttactTotal,
        ManaResistancesTotal,
        ManaCriticalTotal,
        EnergyRecoveryTotal,
        HealthRecoveryTotal,
        AttachSpeedTotal,
        PhyHitTotal = 6101,
        PhyDodgeTotal,
        ManaHitTotal,
        ManaDodgeTotal,
        DecPhyArmorTotal,
        DecManaResistancesTotal,
        SuckBloodRatioTotal,
        SuckBloodNumberTotal,
        CriticalDamageTotal,
        HealEffectTotal,
        SpurtRatioTotal,
        SpurtRangeTotal,
        MoveSpeedTotal,
        EnergyExtraTotal,
        LinkDamageRatioTotal = 6201,
        ReflectRateTotal,
        ReflectRatioTotal,
        BlockNumberTotal,
        BlockPhyRateTotal,
        BlockManaRateTotal,
        BlockPhyRatioTotal,
        BlockManaRatioTotal,
        BlockPhyTotal,
        BlockManaTotal,
        ReboundRateTotal,
        ReboundRatioTotal,
        ControlledTotal = 6301,
        SilenceTotal,
        ForceMoveTotal,
        DisableAttackTotal,
        /// <summary>
        /// Percent members open at 10001, as with StrengthPercent 10001 and PhyAttactPercent 10012.
        /// Each member without a value is one more than the member just above it.
        /// </summary>
        StrengthPercent = 10001,
        AgilityPercent,
        IntelligencePercent,
        HealthPercent = 10011,
        PhyAttactPercent,
        PhyArmorPercent,
        PhyCriticalPercent,
        ManaAttactPercent,
        ManaResistancesPercent,
        ManaCriticalPercent,
        EnergyRecoveryPercent = 18,
        HealthRecoveryPercent = 10019,
        AttachSpeedPercent,
        PhyHitPercent = 10101,
        PhyDodgePercent,
        ManaHitPercent,
        ManaDodgePercent,
        DecPhyArmorPercent,
        DecManaResistancesPercent,
        SuckBloodRatioPercent,
        SuckBloodNumberPercent,
        CriticalDamagePercent,
        HealEffectPercent,
        SpurtRatioPercent,
        SpurtRangePercent,
        MoveSpeedPercent,
        EnergyExtraPercent = 114,
        LinkDamageRatioPercent = 10201,
        ReflectRatePercent,
        ReflectRatioPercent,
        BlockNumberPercent,
        BlockPhyRatePercent = 205,
        BlockManaRatePercent = 10206,
        BlockPhyRatioPercent,
        BlockManaRatioPercent,
        BlockPhyPercent,
        BlockManaPercent,
        ReboundRatePercent,
        ReboundRatioPercent,
        ControlledPercent = 10301,
        SilencePercent,
        ForceMovePercent,
        DisableAttackPercent,
    }
    #endregion

    /// <summary>
    /// None is 0, and Arena to ResourceWarShare are 1 to 4.
    /// </summary>
    public enum LJBattleReportTypeEnum
    {
        None = 0,
        Arena = 1,
        Peaked = 2,
        ResourceWar = 3,
        ResourceWarShare = 4
    }

    /// <summary>
    /// Only BoxSilver is explicit, so BoxGold is 2, BoxSoul is 3 and BoxActivity is 4.
    /// </summary>
    public enum LJBoxTypeEnum
    {
        /// <summary>
        /// 初级银宝箱
        /// </summary>
        BoxSilver = 1,

        /// <summary>
        /// 高级金宝箱
        /// </summary>
        BoxGold,

        /// <summary>
        /// 魂宝宝箱的聚宝
        /// </summary>
        BoxSoul,
        /// <summary>
        /// 限时活动使用的宝箱
        /// </summary>
        BoxActivity
    }

    /// <summary>
    /// None is 0, then Chairman is 1, Presbyter 2 and Leaguer 3.
    /// </summary>
    public enum LJAllianceJobType
    {
        None = 0,
        /// <summary>
        ///盟主
        /// </summary>
        Chairman,

        /// <summary>
        ///长老
        /// </summary>
        Presbyter,

        /// <summary>
        ///普通成员
        /// </summary>
        Leaguer
    }

    /// <summary>
    /// Free is 1, so Gold is 2 and Dimand is 3.
    /// </summary>
    public enum LJAllianceWorshipType
    {
        /// <summary>
        ///免费膜拜
        /// </summary>
        Free = 1,

        /// <summary>
        ///金币膜拜
        /// </summary>
        Gold,

        /// <summary>
        ///钻石膜拜
        /// </summary>
        Dimand
    }

    /// <summary>
    /// Values are fixed at 1 to 3 with no 0 member, so a default value names none of them.
    /// </summary>
    public enum LJAllianceSettingType
    {
        /// <summary>
        /// 其他玩家申请加入时，将会收到邀请
        /// </summary>
        All = 1,

        /// <summary>
        /// 其他玩家申请加入时，需要会长或长老确认后才能进入。
        /// </summary>
        Request = 2,

        /// <summary>
        /// 平民不能加入联盟
        /// </summary>
        No = 3
    }

    /// <summary>
    /// Record kinds are fixed at 1 to 5.
    /// </summary>
    public enum LJAllianceWarRecordTypeEnum
    {
        Open = 1,
        Reset = 2,
        Assign = 3,
        AutoAssign = 4,
        LastHit = 5
    }

    /// <summary>
    /// Fixed values 0 to 4, with None first.
    /// </summary>
    public enum LJAllianceWorldEnrollStateTypeEnum
    {
        None = 0,
        Enroll = 1,
        UnEnroll = 2,
        CancelEnroll = 3,
        NextEnroll = 4
    }

    /// <summary>
    /// States are fixed at 1 to 4 in declared order with no 0 member, so
    /// default(LJAllianceWorldStateTypeEnum) matches none of them.
    /// </summary>
    public enum LJAllianceWorldStateTypeEnum
    {
        Enroll = 1,
        Match = 2,
        Prepare = 3,
        Fight = 4
    }

    /// <summary>
    /// Implicit values: None 0, World 1, Alliance 2, Privacy 3.
    /// </summary>
    public enum LJChatChannelTypeEnum
    {
        /// <summary>
        /// 未知
        /// </summary>
        None,

        /// <summary>
        /// 世界
        /// </summary>
        World,

        /// <summary>
        /// 联盟
        /// </summary>
        Alliance,

        /// <summary>
        /// 私聊
        /// </summary>
        Privacy
    }

    public enum LJConditionCheckTypeEnum
    {
        HeroCamp = 1,//阵营检查 多个用分号，阵营检查多个之间是或者关系
        HeroLevel = 2//英雄等级检查
    }

    public enum LJCharType
    {
        Player = 1,                     // 玩家,1
        Npc = 2,                     // 史莱姆,2
        MonsterTeam = 3 // 魔界军,3
    }
}
