namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 增加关卡挑战次数 , 客户端发送到服务器的协议
    /// </summary>
    public class LJPVEResetMissionProtocol : LJClientSendProtocolBase
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int MissionId { get; set; }
    }
}
