/*
 * Sweep outcome for an activity, combining the per-sweep results, the activity type and the
 * activity's current state record.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJActivitySweepResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 扫荡结果
        /// </summary>
        public List<LJSweepResult> SweepResults { get; set; }

        public int Type { get; set; }

        public LJActivityInfo ActivityInfo;
    }
}
