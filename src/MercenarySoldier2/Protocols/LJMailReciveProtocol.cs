/*
 * Claims one mail's attachments by the mail's unique string id, the same key the read message
 * sends.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 领取邮件附件
    /// </summary>
    public class LJMailReciveProtocol : LJClientSendProtocolBase
    {

        public LJMailReciveProtocol()
        {

        }

        /// <summary>
        /// 邮件唯一id
        /// </summary>
        public string MailId { get; set; }

    }
}
