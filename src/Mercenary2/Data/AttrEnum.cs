namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Hero attribute ids, the keys of a hero's attribute table (LJDtHero reads each key) and of
    /// the attribute columns of the equipment, skill and hero configs. 1-3 and 11-304 are the
    /// totals, numbered as the battle's FighterAttribute; 1001-1003 the per-level growth of the
    /// three main attributes; 2000 + id the value of attribute id before equipment and partners
    /// (LJPDtHero copies 2001-2113 from their id - 2000; the equipment panels name an equipment
    /// attribute key k by member 2000 + k).
    /// </summary>
    public enum AttrEnum : ushort
    {
        Strength = 1,
        Agility = 2,
        Intelligence = 3,

        MaxHp = 11,
        PhysicsAttackValue = 12,
        PhysicalArmor = 13,
        CriticalValue = 14,
        MagicAttackValue = 15,
        MagicArmor = 16,
        MagicCriticalValue = 17,
        EpRecoverValue = 18,
        HpRecoverValue = 19,
        AttackSpeed = 20,

        PhysicalHitRate = 101,
        PhysicalAvoidability = 102,
        MagicHitRate = 103,
        MagicAvoidability = 104,
        PhysicalArmorIgnored = 105,
        MagicArmorIgnored = 106,
        SuckBloodRatio = 107,
        SuckBloodValue = 108,
        CriticalDamage = 109,
        HealEffect = 110,
        SputteringRatio = 111,
        SputteringRange = 112,
        MoveSpeed = 113,
        EnergyExtra = 114,

        DamageConnectRatio = 201,
        ReflectRate = 202,
        ReflectRatio = 203,
        ParryCount = 204,
        PhysicalParryRate = 205,
        MagicParryRate = 206,
        PhysicalParryRatio = 207,
        MagicParryRatio = 208,
        PhysicalParryValue = 209,
        MagicParryValue = 210,
        ReboundRate = 211,
        ReboundRatio = 212,

        Controlled = 301,
        Silence = 302,
        ForceMove = 303,
        DisableAttack = 304,

        StrengthA = 1001,
        AgilityA = 1002,
        IntelligenceA = 1003,

        BaseStrength = 2001,
        BaseAgility = 2002,
        BaseIntelligence = 2003,

        BaseMaxHp = 2011,
        BasePhysicsAttackValue = 2012,
        BasePhysicalArmor = 2013,
        BaseCriticalValue = 2014,
        BaseMagicAttackValue = 2015,
        BaseMagicArmor = 2016,
        BaseMagicCriticalValue = 2017,
        BaseEpRecoverValue = 2018,
        BaseHpRecoverValue = 2019,
        BaseAttackSpeed = 2020,

        BasePhysicalHitRate = 2101,
        BasePhysicalAvoidability = 2102,
        BaseMagicHitRate = 2103,
        BaseMagicAvoidability = 2104,
        BasePhysicalArmorIgnored = 2105,
        BaseMagicArmorIgnored = 2106,
        BaseSuckBloodRatio = 2107,
        BaseSuckBloodValue = 2108,
        BaseCriticalDamage = 2109,
        BaseHealEffect = 2110,
        BaseSputteringRatio = 2111,
        BaseSputteringRange = 2112,
        BaseMoveSpeed = 2113,
        BaseEnergyExtra = 2114,
    }
}
