/*
 * Delivers the labyrinth reset result to the maze logic data. ProcessMessage wraps this response
 * in an OpMazeResetRes through Res and sends it as a change result to IdDtMazeLogic, so the
 * decoded reset fields travel with the operation.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeReset : LJCharLabyrinthResetResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthResetResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OpMazeResetRes para = new LJDtMazeLogic.OpMazeResetRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
