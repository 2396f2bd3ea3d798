namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// One equipment slot of a hero: the equipment config in it, whether it is worn, and its
    /// enhance exp.
    /// </summary>
    public class LJDtEquipment
    {
        public ushort Id { get; protected set; }
        public EquipPosEnum Position { get; protected set; }
        public bool Equiped { get; protected set; }
        public int CurMagicExp { get; protected set; }
        /// <summary>
        /// Set by the hero's equip check: whether the slot can be filled from the bag.
        /// </summary>
        public EquipStateEnum EquipState { get; set; }
        public LJDtEquipTab Tab { get; protected set; }
    }
}
