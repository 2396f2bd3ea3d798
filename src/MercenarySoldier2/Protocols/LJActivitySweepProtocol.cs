namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 活动扫荡
    /// </summary>
    public class LJActivitySweepProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// HardLevel uses the same 1 to 3 scale as the activity fight messages.
        /// </summary>
        public LJActivitySweepProtocol()
        {

        }
        
        ///活动类型
        public int ActivityType { get; set; }

        ///难度 1.简单 2.中等 3。困难
        public int HardLevel { get; set; }

        ///扫荡类型 1单次 2全部
        public LJSweepType SweepType { get; set; }
    }
}
