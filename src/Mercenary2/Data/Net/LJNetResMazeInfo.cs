/*
 * Posts the labyrinth info result to the maze logic data only after fetching the player's
 * strength. ProcessMessage queries IdDtPlayerMe with OnDataQuery as the callback. OnDataQuery then
 * copies CurStrength and MaxStrength alongside this response into an OPMazeLogicInfoRes, which it
 * posts as a query result to IdDtMazeLogic.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResMazeInfo : LJGetCharLabyrinthInfoResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharLabyrinthGetInfoResultCmd; }
        }

        public void ProcessMessage()
        {
            // The empty QPBase is the query parameter. The answer arrives later in OnDataQuery,
            // not here.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.LJMsgDtQuery(
                                            (int) LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                                            new LJDtPlayer.QPBase()));
        }

        #endregion

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }

            // If the queried data is not an LJDtPlayerMe and no earlier callback cached one,
            // nothing is posted to the maze logic data.
            if (_playerMe != null)
            {
                LJDtMazeLogic.OPMazeLogicInfoRes para = new LJDtMazeLogic.OPMazeLogicInfoRes();
                para.Info = this;
                para.CurStrength = _playerMe.CurStrength;
                para.MaxStrength = _playerMe.MaxStrength;
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                            new Message.ProtectedData.
                                                LJMsgDtOpSetQueryResult(
                                                    (int) LJDataGlobal.IdDtMazeLogic,
                                                    para));
            }
        }

        /// <summary>
        /// Caches the last player data seen by OnDataQuery, so a later callback with other data can
        /// still use it.
        /// </summary>
        private LJDtPlayerMe _playerMe;
    }
}
