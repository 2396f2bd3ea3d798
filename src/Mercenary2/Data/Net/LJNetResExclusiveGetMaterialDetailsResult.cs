/*
 * Forwards the exclusive material-details reply to the player-me data. ProcessMessage puts the
 * response into a plunder-material-bag operation, whose name differs from the protocol's, and
 * posts it to the data target.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResExclusiveGetMaterialDetailsResult : LJExclusiveGetMaterialDetailsResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJExclusiveGetMaterialDetailsResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPPlunderMaterialBagRes data = new LJDtPlayerMe.OPPlunderMaterialBagRes();
            // The response object itself is handed over, not copied field by field, so the
            // receiver reads the material details straight from it.
            data.Res = this;

            // It goes to the player-me data as a query result.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtPlayerMe, data));
            return; 
        }
        #endregion

    }
}
