/*
 * Delivers the labyrinth battle-end result to the maze logic data. ProcessMessage stores this
 * response in the info field of an OPMazeLogicBattleEndInfoRes and sends it as a change result to
 * IdDtMazeLogic, so the decoded fields travel with the operation.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeEndResult : LJCharLabyrinthWarEndResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthWarEndResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeLogicBattleEndInfoRes para = new LJDtMazeLogic.OPMazeLogicBattleEndInfoRes();
            para.info = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
