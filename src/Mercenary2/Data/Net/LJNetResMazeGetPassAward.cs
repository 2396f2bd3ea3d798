/*
 * Delivers the labyrinth pass-award result to the maze logic data. ProcessMessage wraps this
 * response in an OpMazeGetPassAwardRes and sends it as a change result to IdDtMazeLogic, with the
 * decoded award fields reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeGetPassAward : LJCharLabyrinthGetPassAwardResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthGetPassAwardResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OpMazeGetPassAwardRes para = new LJDtMazeLogic.OpMazeGetPassAwardRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int)LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
