using System;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// This is the login result: a state, a token, and one server entry.
    /// </summary>
    public class IdentityServerReturn
    {
        public IdentityServerReturn()
        { }
        /// <summary>
        /// 登录状态
        /// </summary>
        public Int32 LoginState { get; set; }

        /// <summary>
        /// 登录token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 服务器信息
        /// </summary>
        public IdentityServerInfo ServerInfos { get; set; }
    }
}
