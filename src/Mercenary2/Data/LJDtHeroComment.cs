/*
 * Defines hero comment data: a cached comment list plus the parameter types exchanged with it.
 * Request parameters carry a hero id, comment text or comment id outward. The Res types carry
 * results back: a full list, one new comment, or an updated assist count.
 */
using System.Collections.Generic;

using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
	public class LJDtHeroComment : LJData
	{
		public class OPHeroCommentComment : LJDtOperationParam
		{
			public int HeroId { get; set; }
			public string Comment { get; set; }
		}
		public class OPHeroCommentAssist : LJDtOperationParam
		{
			public string CommentId { get; set; }
		}
		public class QPHeroComment : LJDtQueryParam
		{
			public int HeroId { get; set; }
		}

		public class OPHeroCommentRes : LJDtOperationParam
		{
            public List<LJHeroComment> HeroCommentInfo { get; set; }
		}

        public class OPHeroCommentCommentRes : LJDtOperationParam
		{
            public int HeroId { get; set; }
		    public LJHeroComment CommentInfo { get; set; }
		}
        public class OPHeroCommentAssistRes : LJDtOperationParam
        {
            public string CommentId { get; set; }
            public int AssistNum { get; set; }
        }

        public List<LJHeroComment> HeroCommentInfo = new List<LJHeroComment>();

	}
}
