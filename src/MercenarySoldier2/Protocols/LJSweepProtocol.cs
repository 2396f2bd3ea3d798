namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 扫荡协议
    /// </summary>
    public class LJSweepProtocol : LJClientSendProtocolBase
    {
        /// <summary>
        /// 任务id
        /// </summary>
        public int MissionId { get; set; }

        /// <summary>
        /// 0:常规扫荡 1:便捷扫荡
        /// </summary>
        public LJSweepType SweepType { get; set; }
    }
}
