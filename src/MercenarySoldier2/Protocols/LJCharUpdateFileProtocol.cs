namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 客户端更新错误信息上传
    /// </summary>
    public class LJCharUpdateFileProtocol : LJClientSendProtocolBase
    {

        /// <summary>
        /// -1 marks the numeric fields as not set, so a report with some fields missing stays
        /// distinct from one holding real zeros.
        /// </summary>
        public LJCharUpdateFileProtocol()
        {
            NetSpeed = -1;
            PreUpdateFileNum = -1;
            ErrorFileNum = -1;
            State = -1;
        }

        /// <summary>
        /// 更新状态 1.成功 2.失败
        /// </summary>
        public short State { get; set; }
        
        /// <summary>
        /// 客户端最新版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 网速
        /// </summary>
        public float NetSpeed { get; set; }

        /// <summary>
        /// 更新文件数量
        /// </summary>
        public int PreUpdateFileNum { get; set; }

        /// <summary>
        /// 更新全部文件所用时间
        /// </summary>
        public bool PreUpdateTime { get; set; }

        /// <summary>
        /// 更新部分文件所用时间
        /// </summary>
        public bool UpdateAfterTime { get; set; }

        /// <summary>
        /// 无效文件总数量
        /// </summary>
        public int ErrorFileNum { get; set; }
    }
}
