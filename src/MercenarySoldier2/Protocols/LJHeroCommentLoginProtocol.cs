/*
 * Request sending ServerId for hero comments; unlike its neighbours it derives from no protocol
 * base.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 进入历战史游戏后,为查看本服其他玩家信息留言，进行的请求
    /// </summary>
	public class LJHeroCommentLoginProtocol
	{
        public int ServerId { get; set; }
	}
}
