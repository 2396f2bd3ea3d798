namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Hero attribute ids, the keys of a hero's attribute table and of the AttrTypes and
    /// EnhanceAttr columns of the equipment config. The three main attributes come first; the
    /// "A" entries are their per-level growth.
    /// </summary>
    public enum AttrEnum : ushort
    {
        Strength = 1,
        Agility = 2,
        Intelligence = 3,
        MaxHp = 4,
        PhysicsAttackValue = 5,
        MagicAttackValue = 6,
        PhysicalArmor = 7,
        MagicArmor = 8,
        PhysicalAvoidability = 9,
        MagicAvoidability = 10,
        CriticalValue = 11,
        HpRecoverValue = 12,
        EpRecoverValue = 13,
        StrengthA = 14,
        AgilityA = 15,
        IntelligenceA = 16,
    }
}
