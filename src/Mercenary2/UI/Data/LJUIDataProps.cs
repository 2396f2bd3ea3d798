/*
 * Holds the shared props-screen selection state as a single instance. Reading Instance replaces a
 * disposed instance with a new one, so callers never get a disposed object back. Panels keep their
 * state between opens by reading and writing these public fields.
 */
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataProps : LJUIData
    {
        /// <summary>
        /// The cached instance. Instance recreates it lazily when it is null or disposed, so any
        /// values in the old fields are dropped.
        /// </summary>
        private static LJUIDataProps _handler = null;
        public static LJUIDataProps Instance
        {
            get
            {
                if (_handler != null && _handler.IsDispose)
                {
                    _handler = null;
                }
                if (_handler == null)
                {
                    _handler = new LJUIDataProps();
                }
                return _handler;
            }
        }
        public int PrepChoosePropIndex;
        public int CurSelectProp1ItemId;
        public int CurSelectProp2ItemId;
        public int CurSelectProp3ItemId;
        public int CurSelectProp4ItemId;
        /// <summary>
        /// The combine logic reads this on close. When it is set, it clears it and shows the props
        /// select panel again.
        /// </summary>
        public bool OpenFromPanelPropsSelect;
        public int PrepChoosePropQuality;
        public bool allianceBattleDotate;
    }
}
