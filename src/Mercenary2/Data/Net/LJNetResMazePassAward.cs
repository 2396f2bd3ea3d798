/*
 * Binds the labyrinth exit result protocol to the pass-award result command code. ProcessMessage
 * takes no action, so the decoded response is not forwarded.
 */
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazePassAward : LJCharLabyrinthExitResultProtocol,
                                         LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthGetPassAwardResultCmd; }
        }

        public void ProcessMessage()
        {
        }

        #endregion
    }
}
