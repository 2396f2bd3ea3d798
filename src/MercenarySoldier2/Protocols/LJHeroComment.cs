using System;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// One comment on a hero and who wrote it.
    /// </summary>
    public class LJHeroComment
    {
        public string CommentId { get; set; }

        public string CharId { get; set; }

        public string Name { get; set; }

        public int CharIcon { get; set; }

        public int Level { get; set; }

        public int VipLevel { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Likes the comment got.
        /// </summary>
        public int AssistNum { get; set; }

        public DateTime CommentTime { get; set; }
    }
}
