/*
 * Declares the tutorial guide data: curFinishGuide holds the finished-guide string, and the nested
 * parameter types carry a guide id for changes, a guide list for queries, and the server's finish
 * response.
 */
using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtGuide : LJData
    {

        public string curFinishGuide { get; set; }

        public class OPGuide : LJDtOperationParam
        {
            public int guideId;
        }

        public class OPGuideNotice : LJDtOperationParam
        {
            public int guideId;
        }
        public class QPGuide : LJDtQueryParam
        {
            public QPGuide(string guideList)
            {
                this.guideStr = guideList;
            }
            public string guideStr;
        }

        public class QPGuideRes : LJDtOperationParam
        {
            public LJNetResGuideFinish Res { get; set; }
        }
    }
}
