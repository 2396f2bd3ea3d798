/*
 * Delivers the labyrinth enter result to the maze logic data. ProcessMessage puts this response in
 * the Info field of an OPMazeEnterInfoRes and sends it as a change result to IdDtMazeLogic, the
 * target shared by most labyrinth responses here.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeEnterResult : LJCharLabyrinthEnterResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthEnterResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeEnterInfoRes para = new LJDtMazeLogic.OPMazeEnterInfoRes();
            para.Info = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
