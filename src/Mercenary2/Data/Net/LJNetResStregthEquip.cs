/*
 * Turns the equipment-enhance reply into a player operation. It copies the hero id, the gained
 * experience and the slot, then sends the operation to the player-me data as a change result.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;


namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResStregthEquip : LJHeroEquipEnhanceResultProtocol, LJINetResponse
    {

        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroEquipEnhanceResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayer.OPEquipStrengthRes data = new LJDtPlayer.OPEquipStrengthRes();
            data.HeroId = this.HeroId;
            // The protocol's Exp field is stored as MagicExp, so a search for Exp in the receiver
            // will not find it.
            data.MagicExp = this.Exp;
            // An enum cast does no range check, so a slot number with no EquipPosEnum name is
            // passed on as that bare number.
            data.Pos = (EquipPosEnum)this.Pos;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion

    }
}
