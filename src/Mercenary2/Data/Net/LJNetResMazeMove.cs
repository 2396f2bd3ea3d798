/*
 * Delivers the labyrinth move result to the maze logic data. ProcessMessage places this response
 * in the Info field of an OPMazeLogicMoveInfoRes and sends it as a change result to IdDtMazeLogic,
 * so the decoded fields travel with the operation.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeMove : LJCharLabyrinthRemoveResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthRemoveResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeLogicMoveInfoRes para = new LJDtMazeLogic.OPMazeLogicMoveInfoRes();
            para.Info = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
