/*
 * Marks one mail as read by its unique string id; LJMailReciveProtocol uses the same key to claim
 * attachments.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 阅读邮件
    /// </summary>
    public class LJMailReadProtocol : LJClientSendProtocolBase
    {

        public LJMailReadProtocol()
        {

        }

        /// <summary>
        /// 邮件唯一id
        /// </summary>
        public string MailId { get; set; }

    }
}
