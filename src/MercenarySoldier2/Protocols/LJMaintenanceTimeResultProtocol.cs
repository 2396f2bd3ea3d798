/*
 * Maintenance time result; the end time is wrapped in an LJMaintenanceTime object.
 */
using System;


namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJMaintenanceTimeResultProtocol : LJClientReicveProtocolBase {
        public LJMaintenanceTime MaintenanceTime { get; set; }

    }

    //维护结束时间
    public class LJMaintenanceTime{
        public DateTime Time { get; set; }
    }

}
