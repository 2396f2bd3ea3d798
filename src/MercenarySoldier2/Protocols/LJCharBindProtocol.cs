/*
 * A request to bind an account, sending an account type enum and an account name. Both keep their
 * default values until assigned.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJCharBindProtocol : LJClientSendProtocolBase
    {

        public LJCharBindProtocol()
        {

        }

        /// <summary>
        /// 绑定账户类型
        /// </summary>
        public LJAccountTypeEnum AccountType { get; set; }

        /// <summary>
        /// 账户名
        /// </summary>
        public string Account { get; set; }

    }
}
