/*
 * Turns a decoded login result into a data-layer update. ProcessMessage marks the response as
 * logged in, wraps it in an OPLoginResultRes and posts it as a query result to the login data
 * object.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
namespace Cymevel.Mercenary2.Data.Net
{
    public class LJNetResLogin : LJClientLoginResultProtocol, LJINetResponse
    {
        #region Implementation of LJINetResponse

        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJClientLoginResultCmd; }
        }

        #endregion
        #region Properties

        public LoginResultEnum LoginResult { get; protected set; }

        #endregion
        #region Public Methods

        public void ProcessMessage()
        {
            // LoginResult is set before the response is posted, so any receiver reading it through
            // Res sees Logined.
            LoginResult = LoginResultEnum.Logined;
            LJDtLogin.OPLoginResultRes para = new LJDtLogin.OPLoginResultRes();
            para.Res = this;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                        new Message.ProtectedData.LJMsgDtOpSetQueryResult(
                                            (int) LJDataGlobal.IdDtLogin, para));
        }

        #endregion
    }
}
