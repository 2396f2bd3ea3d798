/*
 * Turns the hero skill-up reply into a player-me operation. It copies the hero, skill type, level,
 * skill id, skill points and point recovery time field by field, narrowing two of them to bytes.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResSkillLevelUp : LJHeroSkillUpResultProtocol, LJINetResponse
    {

        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJHeroSkillUpResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtPlayerMe.OPSkillLevelUpRes data = new LJDtPlayerMe.OPSkillLevelUpRes();
            data.HeroId = this.HeroId;
            data.SkillType = (SkillTypeEnum)this.SkillType;
            // The byte cast narrows the value: in the default unchecked context an integer level
            // of 300 would arrive as 44 (300 − 256).
            data.SkillLevel = (byte)this.Level;
            data.SkillId = this.SkillId;
            data.SkillPoint = (byte)this.SkillPoint;
            // The recovery time is copied with no conversion, beside the skill points that were
            // narrowed to a byte on the line above.
            data.RecoveryTime = this.SkillPointRecoveryTime;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, data));

            return;
        }
        #endregion
    }
}
