/*
 * Turns the map star-award reply into a player-me operation. It copies the map id and the award
 * index, then sends the operation to the data target as a change result.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResStarGiftGet : LJPVEGetMapStarAwardResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPVEGetMapStarAwardResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPStarGiftGetRes data = new LJDtPlayerMe.OPStarGiftGetRes();
            data.MapId = this.MapId;
            // The protocol's Index field becomes GiftIndex, so the receiver knows which star award
            // on that map was claimed.
            data.GiftIndex = this.Index;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion
    }
}
