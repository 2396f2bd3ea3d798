namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 拉取将领历战史信息
	/// </summary>
	public class LJHeroGetCommentInfoProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 赞的英雄
		/// </summary>
		public int HeroId { get; set; }
	}
}
