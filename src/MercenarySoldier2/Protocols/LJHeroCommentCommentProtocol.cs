namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 评论将领
	/// </summary>
	public class LJHeroCommentCommentProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 点赞的英雄
		/// </summary>
		public int HeroId { get; set; }

		/// <summary>
		/// 内容
		/// </summary>
		public string Comment { get; set; }
	}
}
