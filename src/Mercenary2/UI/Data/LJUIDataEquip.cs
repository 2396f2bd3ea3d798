using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Process;
using Cymevel.Mercenary2.UI.Show.ItemFactory;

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

        /// <summary>
        /// The forge screen: the chain from the equipment down to the material clicked
        /// (appEquips, the last is shown), that one's materials, where it drops, and the tapped
        /// entries; the button's caption.
        /// </summary>
        public List<SubEquipUIData> appEquips = new List<SubEquipUIData>();
        public List<SubEquipUIData> curSubEquipData = new List<SubEquipUIData>();
        public EquipTreeData clickTreeData = new EquipTreeData();
        public bool IsShowMapUI;
        public int topClickIndex;
        public int bottomItemClickIndex;
        public int clickMapIndex;
        public SubEquipUIData equipUIData = new SubEquipUIData();
        public ButtonText BtnText;

        /// <summary>
        /// The enhance screen's attribute lines.
        /// </summary>
        public List<StrenAttUIInfo> attrUIInfo = new List<StrenAttUIInfo>();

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

    /// <summary>
    /// An equipment screen's sound cue: the forge sound plays once the forge is done.
    /// </summary>
    public class LJUIDataEquipUI : LJUIData
    {
        public bool PlayComSound;
    }

    /// <summary>
    /// Tells the forge panel to slide over to make room for the drop-source panel.
    /// </summary>
    public class LJUIDataComAnimAction : LJUIData
    {
    }
}
