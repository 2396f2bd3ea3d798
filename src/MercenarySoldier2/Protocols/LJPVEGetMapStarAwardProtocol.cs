namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 领取地图三星级奖励
    /// </summary>
    public class LJPVEGetMapStarAwardProtocol : LJClientSendProtocolBase
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public int MapId { get; set; }

        /// <summary>
        /// 第几个宝箱
        /// </summary>
        public int Index { get; set; }
        
    }
}
