/*
 * Declares story parameter types: OPStory and OPStoryNotice carry a story id, QPStory asks for a
 * story to be finished, and QPStoryRes carries the response.
 */
using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtStory : LJData
    {
        public class OPStory : LJDtOperationParam
        {
            public int id;
        }

        public class OPStoryNotice : LJDtOperationParam
        {
            public int id; 
        }

        public class QPStory : LJDtQueryParam
        {
            public int storyId;

            public QPStory(int id)
            {
                storyId = id;
            }
        }

        public class QPStoryRes : LJDtOperationParam
        {

            public LJNetResStoryFinish Res { get; set; }

            public QPStoryRes()
            {
            }

        }

        /// <summary>
        /// Last finished story id, set from a story-finish response.
        /// </summary>
        public int curFinishStoryId;
    }
}
