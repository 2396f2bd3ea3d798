/*
 * Marks tutorial guides as finished. Several ids travel in one string, so callers join them, for
 * example "3,7".
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 完成新手指引
    /// </summary>
    public class LJCharGuideFinishProtocol : LJClientSendProtocolBase
    {

        public LJCharGuideFinishProtocol()
        {

        }
        
        /// <summary>
        /// 由逗号分割的字符串ID
        /// </summary>
        public string GuideIds { get; set; }

    }
}
