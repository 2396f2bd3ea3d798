/*
 * Delivers the labyrinth friend-fight info result to the maze logic data. ProcessMessage wraps
 * this response in an OPMazeAssistRes and posts it as a query result to IdDtMazeLogic, with the
 * decoded fields reachable through Res.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeAssist : LJFriendFightInfoResultProtocol, LJINetResponse
    {
         #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthGetFriendFightInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeAssistRes para = new LJDtMazeLogic.OPMazeAssistRes();
            para.Res = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
