using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the alliance's new level and honour to the Alliance data as a change result.
    /// </summary>
    public class LJNetResAllianceLevelUP : LJAllianceLevelUpResultProtocol, LJINetResponse
    {
        public override LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJAllianceLevelUpResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtAlliance.OPAllianceLevelUpRes op = new LJDtAlliance.OPAllianceLevelUpRes();
            op.level = Level;
            op.allianceHounour = Honour;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtAlliance, op));
        }
    }
}
