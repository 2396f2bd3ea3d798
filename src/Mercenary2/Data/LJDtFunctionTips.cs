/*
 * Defines the function-tips data object and two operation parameters with identical fields, a
 * keyword and an LJFunTypeEnum type.
 */
using System;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtFunctionTips : LJData
    {
        public LJDtFunctionTips()
        {
        }

        /// <summary>
        /// A caller passes this to Change; LJPDtFunctionTips copies its keyWord and type into a new
        /// OPFunctionTipsNotice.
        /// </summary>
        public class OPFunctionTips : LJDtOperationParam
        {
            /// <summary>
            /// KeyWord
            /// </summary>
            public String keyWord;

            /// <summary>
            /// Tips type
            /// </summary>
            public LJFunTypeEnum type;
        }

        /// <summary>
        /// Given to change handlers in place of the incoming OPFunctionTips, carrying the same two
        /// values.
        /// </summary>
        public class OPFunctionTipsNotice : LJDtOperationParam
        {
            /// <summary>
            /// KeyWord
            /// </summary>
            public String keyWord;

            /// <summary>
            /// Tips type
            /// </summary>
            public LJFunTypeEnum type;
        }

    }
}
