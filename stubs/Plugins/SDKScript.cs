// Stand-in for the channel SDK script (SDKScript: channel login, payment and role statistics): no channel SDK is available, so nobody is logged in through it and no payment is made.
public static class SDKScript
{
    public static string charId;
    public static string charName;
    public static string serverId;
    public static string serverName;

    public static bool isLogin
    {
        get { return false; }
    }

    public static string Session
    {
        get { return string.Empty; }
    }

    public static string Channel
    {
        get { return string.Empty; }
    }

    public static void Init()
    {
    }

    public static void logout()
    {
    }

    public static void createRoleStat(int roleId, string roleName, string roleLevel)
    {
    }

    public static void enterGameStat(int roleId, string roleName, string roleLevel)
    {
    }

    /// <summary>Payment is not available: the success callback is never called.</summary>
    public static void pay(int productCount, int total, string productId, string productName, string roleId,
        string roleName, string serverId, string gameInfo, System.Action<string> onSuccess)
    {
    }
}
