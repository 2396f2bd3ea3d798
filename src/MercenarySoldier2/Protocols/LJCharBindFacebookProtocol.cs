/*
 * A request to bind a Facebook account, carrying a Facebook id and a FastKey string, neither
 * validated here.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 绑定facebook
    /// </summary>
    public class LJCharBindFacebookProtocol : LJClientSendProtocolBase
    {

        public LJCharBindFacebookProtocol()
        {

        }

        public string FacebookId { get; set; }

        public string FastKey { get; set; }
    }
}
