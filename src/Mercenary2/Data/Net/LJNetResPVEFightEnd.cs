/*
 * Splits a PVE fight-end result into three messages, sent in this order. First, an OPPVEMapAdd
 * operation tells the player data which map and mission finished, along with the mission info.
 * Next, a fight-end notice goes to the guide system with the mission id. Last, an OPEndRes
 * carrying stars and war result is posted as a query result to the PVE fight data.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPVEFightEnd : LJPVEFighteEndResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJPVEFighteEndResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPPVEMapAdd para = new LJDtPlayerMe.OPPVEMapAdd();
            // The ids are narrowed to ushort. If MapId or MissionId is a wider integer above
            // 65535, only its low 16 bits survive, so 65536 arrives as 0.
            para.PVEMapId = (ushort) MapId;
            para.PVEMissionId = (ushort) MissionId;
            para.MissionInfo = Info;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.LJMsgDtOperation(
                                            (int) LJDataGlobal.IdDtPlayerMe, para));
            // The guide gets the unnarrowed MissionId, while the player data above gets the ushort
            // copy.
            LJGame.Instance.SendMessage(this,MsgTarget.Guide,new Message.LJMsgGuideOnFightEnd(MissionId));

            LJDtPVEFight.OPEndRes para2 = new LJDtPVEFight.OPEndRes();
            // Rank None gives 0 stars and ranks One to Three give 1 to 3. Any other rank leaves
            // StarCount at its default.
            if (WarRank == LJWarRankEnum.None)
            {
                para2.StarCount = 0;
            }

            if (WarRank == LJWarRankEnum.One)
            {
                para2.StarCount = 1;
            }

            if (WarRank == LJWarRankEnum.Two)
            {
                para2.StarCount = 2;
            }

            if (WarRank == LJWarRankEnum.Three)
            {
                para2.StarCount = 3;
            }

            // WarResult is copied as received; StarCount is the only field derived here.
            para2.WarResult = WarResult;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult
                                            ((int) LJDataGlobal.IdDtPVEFight, para2));
        }

        #endregion
    }
}
