/*
 * A sign-in request carrying one int, SignTimes, which stays zero unless set.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// cha签到
    /// </summary>
    public class LJCharSigninProtocol : LJClientSendProtocolBase
    {

        public LJCharSigninProtocol()
        {

        }

        public int SignTimes { get; set; }

    }
}
