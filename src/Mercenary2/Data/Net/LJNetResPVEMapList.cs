/*
 * Passes the map info result to the player's own data. ProcessMessage wraps this response in an
 * OPPVEMapRes and posts it as a query result to IdDtPlayerMe. That same object receives each
 * finished mission as an OPPVEMapAdd.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResPVEMapList : LJMapInfosResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJMapInfosResultCmd; }
        }

        public void ProcessMessage()
        {
            LJDtPlayerMe.OPPVEMapRes para = new LJDtPlayerMe.OPPVEMapRes();
            para.Res = this;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtPlayerMe, para));
        }

        #endregion
    }
}
