/*
 * Holds one hero skill's id, level, next level cost, level-up flag and config tab; the setters are
 * protected, so subclasses fill them.
 */
namespace Cymevel.Mercenary2.Data
{
    public class LJDtSkill
    {
        public ushort Id { get; protected set; }
        public ushort Level { get; protected set; }
        public uint NextLevelCost { get; protected set; }
        public bool CanLevelUp { get; protected set; }
        public LJDtSkillTab Tab { get; protected set; }
    }
}
