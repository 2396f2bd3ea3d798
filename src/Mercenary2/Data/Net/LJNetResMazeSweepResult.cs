/*
 * Delivers the labyrinth sweep result to the maze logic data. ProcessMessage wraps this response
 * in an OPMazeSweepRes through Res and sends it as a change result to IdDtMazeLogic, so the
 * decoded sweep fields travel with the operation.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeSweepResult : LJCharLabyrinthSweepResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthSweepResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeSweepRes para = new LJDtMazeLogic.OPMazeSweepRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int)LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
