/*
 * Panel logic that adds no behaviour beyond what LJUILogic provides.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
namespace Cymevel.Mercenary2.UI.Logic
{
    class LJUILogicGainTips : LJUILogic
    {
        public LJUILogicGainTips(byte id, LJUIPanel panel) : base(id, panel)
        {
        }
    }
}
