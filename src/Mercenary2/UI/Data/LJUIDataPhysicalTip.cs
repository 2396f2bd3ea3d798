/*
 * Holds shared state for the stamina tip as a lazily created singleton. LJUIPanelPhysicalTip reads
 * tipsLocation and the alliance flags to choose its layout, and it starts its timer only while
 * timerStart is false.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataPhysicalTip : LJUIData
    {
        // Notes: 成员列表

        private static LJUIDataPhysicalTip handler = null;
        public static LJUIDataPhysicalTip Instance { get { if (null != handler && handler.IsDispose) handler = null; if (null == handler) handler = new LJUIDataPhysicalTip(); return handler; } }

        public bool      physicalTipShow;
        public bool      timerStart;
        public Vector3 tipsLocation;
        public string    showAllianceTipKey { get; set; }
        /// <summary>
        /// When true, the panel shows alliance text instead of the stamina rows.
        /// showAlliancePlayerCoin then switches that text to the contribution format and moves the
        /// tip 50 units lower.
        /// </summary>
        public bool      showAllianceCoin;
        public bool      showAlliancePlayerCoin;

        public LJUIDataPhysicalTip()
        {

        }

    }
}
