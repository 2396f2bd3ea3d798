/*
 * Accepts the update-file reply under its protocol code but passes nothing on to the data layer.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResResDownloadStatResult : LJCharUpdateFileResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharUpdateFileResultCmd; }
        }
        public void ProcessMessage() 
        {
            // Returns at once, and no message is sent.
            return;
        }
        #endregion
    }
}
