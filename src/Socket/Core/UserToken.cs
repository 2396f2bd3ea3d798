namespace Socket.Core
{
    /// <summary>
    /// 用户资料. The game keeps no user data on its sessions, so this carries nothing yet.
    /// </summary>
    public class UserToken
    {
    }
}
