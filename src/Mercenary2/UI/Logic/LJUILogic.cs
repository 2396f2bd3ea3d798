/*
 * Pairs a byte id with a panel, writing the id onto the panel's LogicId so each can find the
 * other, and hands destruction through to that panel.
 */
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogic
    {
        public LJUILogic(byte id, LJUIPanel panel)
        {
            ID = id;
            
            Panel = panel;
			Panel.LogicId = id;
            // Runs last so that an override of Initial already sees ID and Panel set.
            Initial();
        }

        public byte ID { get; set; }
        public LJUIPanel Panel { get; private set; }

        protected virtual bool Initial()
        {
            if (null != Panel)
            {
                return true;
            }
            return false;
        }

        public void Destroy()
        {
            if (Panel != null)
            {
                Panel.Destroy();
            }
        }

        public virtual void Clear()
        {

        }
    }

}
