/*
 * Alliance world enroll request result, carrying the current RequestNum count.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJAllianceWorldRequestResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        ///  请求人数
        /// </summary>
        public int RequestNum { get; set; }
    }
}
