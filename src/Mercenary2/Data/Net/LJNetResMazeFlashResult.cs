/*
 * Delivers the labyrinth flash result to the maze logic data. ProcessMessage wraps this response
 * in an OPMazeFlashRes through Res and sends it as a change result to IdDtMazeLogic, the same path
 * the move, reset and sweep results take.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeFlashResult : LJCharLabyrinthFlashResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthFlashResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeFlashRes para = new LJDtMazeLogic.OPMazeFlashRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
