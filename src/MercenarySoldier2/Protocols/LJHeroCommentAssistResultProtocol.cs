namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Comment CommentId was liked; AssistNum is its like count now.
    /// </summary>
    public class LJHeroCommentAssistResultProtocol : LJClientReicveProtocolBase
    {
        public string CommentId { get; set; }

        public int AssistNum { get; set; }
    }
}
