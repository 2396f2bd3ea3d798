/*
 * A request with no fields; its type alone asks to pick the city box.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 开城宝箱
    /// </summary>
    public class LJCharPickCityBoxProtocol : LJClientSendProtocolBase
    {

        public LJCharPickCityBoxProtocol()
        {

        }

    }
}
