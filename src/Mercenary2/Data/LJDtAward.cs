/*
 * Award data: it holds the latest box-gift results in AwardInfo and declares the query type
 * QPBoxGift and the result type OPBoxGiftRes that its parts are keyed by. The result carries the
 * same two dictionaries as LJNewAwardInfo, plus the raw network reply.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtAward : LJData
    {
        /// <summary>
        /// Created with the object, so it is never null; its dictionaries stay null until a result
        /// is stored.
        /// </summary>
        public LJNewAwardInfo AwardInfo = new LJNewAwardInfo();
        
        #region Query
        
        /// <summary>
        /// 请求数据
        /// </summary>
        public class QPBoxGift : LJDtQueryParam
        {
            
        }
        
        #endregion
        
        #region SetResult

        public class OPBoxGiftRes : LJDtOperationParam
        {
            public Dictionary<string, List<string>> PveStarGift = null;
            public Dictionary<string, string> MasterAward = null;
            public LJNetResBoxGift pNetCmd;
        }
       
        #endregion
        
        #region Node
        
        public class LJNewAwardInfo
        {
            public Dictionary<string, List<string>> PveStarGift = null;
            public Dictionary<string, string> MasterAward = null;
        }
        #endregion
    }
}
