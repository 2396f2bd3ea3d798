/*
 * Binds an empty-bodied protocol to the server's disconnect notice code. ProcessMessage takes no
 * action when the notice arrives.
 */
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResNotifyDisConnect : LJEmptyProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJNotifyClientDisconnect; }
        }

        public void ProcessMessage()
        {
        }
        #endregion
    }
}
