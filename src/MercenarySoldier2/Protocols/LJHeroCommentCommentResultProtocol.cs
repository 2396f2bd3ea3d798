namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// The comment the character wrote on hero HeroId.
    /// </summary>
    public class LJHeroCommentCommentResultProtocol : LJClientReicveProtocolBase
    {
        public int HeroId { get; set; }

        public LJHeroComment CommentInfo { get; set; }
    }
}
