/*
 * Binds the labyrinth exit result protocol to its command code. ProcessMessage takes no action, so
 * the decoded response is not forwarded anywhere.
 */
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeExitResult : LJCharLabyrinthExitResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthExitResultCmd; }
        }

        public void ProcessMessage()
        {
        }

        #endregion
    }
}
