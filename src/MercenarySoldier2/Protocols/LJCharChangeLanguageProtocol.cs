/*
 * A request to switch language. Language is a bare int with no enum or range check.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 切换语言
    /// </summary>
    public class LJCharChangeLanguageProtocol : LJClientSendProtocolBase
    {

        public LJCharChangeLanguageProtocol()
        {

        }

        public int Language { get; set; }

    }
}
