/*
 * Delivers the labyrinth buy-step result to the maze logic data. ProcessMessage stores this
 * response in the lowercase info field of an OPMazeLogicBuyStepInfoRes, not in Res, and posts it
 * as a change result to IdDtMazeLogic.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeBuyStep : LJCharLabyrinthBuyStepResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthBuyStepResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtMazeLogic.OPMazeLogicBuyStepInfoRes para = new LJDtMazeLogic.OPMazeLogicBuyStepInfoRes();
            para.info = this;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetChangeResult(
                                            (int) LJDataGlobal.IdDtMazeLogic, para));
        }

        #endregion
    }
}
