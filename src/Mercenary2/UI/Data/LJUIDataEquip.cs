using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The equipment the equipment screens (put on, forge, enhance) show: the slot's equipment
    /// of the hero screen, whether it can be put on now, and the level it asks for.
    /// </summary>
    public class LJUIDataEquip : LJUIData
    {
        public LJDtEquipment equip;
        public bool CanToEquip;
        public ushort EquipLevel;

        private static LJUIDataEquip handler = null;

        public static LJUIDataEquip Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataEquip();
                }
                return handler;
            }
        }
    }
}
