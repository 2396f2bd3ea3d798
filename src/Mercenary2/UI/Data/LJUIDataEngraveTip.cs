/*
 * Holds shared state for the engrave tip as a lazily created singleton: whether the tip is shown,
 * whether its timer is running, and where the tip should appear.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataEngraveTip : LJUIData
    {

        /// <summary>
        /// 镶嵌tip显示
        /// </summary>
        private static LJUIDataEngraveTip handler = null;
        /// <summary>
        /// If the cached instance reports IsDispose, it is dropped and a new one is built, so a
        /// disposed instance is replaced on the next access.
        /// </summary>
        public static LJUIDataEngraveTip Instance { get { if (null != handler && handler.IsDispose) handler = null; if (null == handler) handler = new LJUIDataEngraveTip(); return handler; } }

        public bool EngraveTipShow;
        public bool timerStart;
        public Vector3 tipsLocation;

        public LJUIDataEngraveTip()
        {
            
        }

    }
}
