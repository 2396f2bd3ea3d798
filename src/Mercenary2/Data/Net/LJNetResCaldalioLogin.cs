/*
 * Turns the Caldalio client login result from the server into a query result for the Login data.
 * It hands over the whole protocol object rather than copying its fields.
 */
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Passes the Caldalio client login reply to the Login data as a query result.
    /// </summary>
    public class LJNetResCaldalioLogin : LJCaldalioClientLoginResultProtocol, LJINetResponse
    {
        public LJNetResCaldalioLogin()
        {
        }

        #region LJINetResponse 成员

        public MercenarySoldier2.Protocols.LJProtocolCode ProtocolCode
        {
            get { return Cymevel.MercenarySoldier2.Protocols.LJProtocolCode.LJCaldalioClientLoginResultCmd; }
        }

        #endregion

        public void ProcessMessage()
        {
            LJDtLogin.OPCaldalioLoginRes res = new LJDtLogin.OPCaldalioLoginRes();
            res.Res = this;
            // Sent to the data object with IdDtLogin as a query result, not a change result.
            LJGame.Instance.SendMessage(this, global::Cymevel.Mercenary2.Message.MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtLogin, new LJDtOperationParam[] { res }));
        }

    }
}
