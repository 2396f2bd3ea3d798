namespace Cymevel.MercenarySoldier2.Protocols
{
	/// <summary>
	/// 点赞留言
	/// </summary>
	public class LJHeroCommentAssistProtocol : LJClientSendProtocolBase
	{
		/// <summary>
		/// 留言Id
		/// </summary>
		public string CommentId { get; set; }
	}
}
