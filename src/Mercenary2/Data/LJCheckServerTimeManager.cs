/*
 * A lazily created single instance that asks the login data for the server time and passes the
 * reply to LJTime. CheckTime sends a refresh query that carries the local clock in ticks, and
 * OnGetServerTime is its callback, which ignores any result that is not LJDtLogin.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Data
{
public class LJCheckServerTimeManager
{

    private static LJCheckServerTimeManager _handler = null;
    public static LJCheckServerTimeManager Instance
    {
        get
        {
            if (_handler == null)
            {
                _handler = new LJCheckServerTimeManager();
            }

            return _handler;
        }
    }

    public void CheckTime()
    {
        LJDtLogin.QPCheckServerTime param = new LJDtLogin.QPCheckServerTime();
        // In LJData's Part logic, Refresh makes a part that has already been queried send its
        // request again.
        param.Refresh = true;
        param.ClientTime = System.DateTime.Now.Ticks;
        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnGetServerTime, param));
    }

    void OnGetServerTime(LJData data)
    {
        LJDtLogin dt = data as LJDtLogin;
        if (dt == null)
        {
            return;
        }

        // ServerTime is read as the binary form that DateTime.ToBinary produces.
        LJTime.SetServerTime(System.DateTime.FromBinary(dt.ServerTime));
    }

}
}
