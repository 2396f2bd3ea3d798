/*
 * Turns the put-on-equipment reply into a player operation. It copies the hero id, equipment id
 * and slot one by one instead of passing the response.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPutOnEquip : LJHeroPutOnEquipmentResultProtocol, LJINetResponse
    {

        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroPutOnEquipmentResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayer.OPPutOnEquipRes data = new LJDtPlayer.OPPutOnEquipRes();
            data.HeroId = this.HeroId;
            data.EquipId = this.EquipId;
            // An enum cast does no range check, so a slot number with no EquipPosEnum name is
            // passed on as that bare number.
            data.Pos = (EquipPosEnum)this.Pos;
            // The operation type is nested in LJDtPlayer, yet it goes to the player-me data id.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion
    }
}
