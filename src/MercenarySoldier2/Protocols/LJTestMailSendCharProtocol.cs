/*
 * Test command describing a mail to send, with a config id, attachment text, title and body, a
 * recipient user id and a quick-or-full mode. UserId is a long, so an unset recipient reads as 0.
 */
namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJTestMailSendCharProtocol : LJClientSendProtocolBase {
        public int ConfigId {
            get;
            set;
        }
        
        /// <summary>
        /// 附件物品列表
        /// </summary>
        public string Attachment {
            get;
            set;
        }
        public string Title {
            get;
            set;
        }
        public string Content {
            get;
            set;
        }
        
        /// <summary>
        /// 收件为空表示发送个人
        /// </summary>
        public long UserId {
            get;
            set;
        }
        
        /// <summary>
        /// 快速或完整操作类型  0=快速  1=完整
        /// </summary>
        public LJOptTypeEnum OptType {
            get;
            set;
        }
    }
}
