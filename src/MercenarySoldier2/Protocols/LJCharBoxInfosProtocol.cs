/*
 * A request with no fields for box information; its type alone carries the meaning.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 获取宝箱信息
    /// 
    /// </summary>
    public class LJCharBoxInfosProtocol : LJClientSendProtocolBase
    {

        public LJCharBoxInfosProtocol()
        {

        }

    }
}
