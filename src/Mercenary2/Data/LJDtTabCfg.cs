using System;
using System.Collections.Generic;
using System.Reflection;
using Cymevel.Mercenary2.Data.ProtectedData;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Config table whose rows are TTab. It hands the header and each row to TTab's static
    /// ReadTitleInfos, ReadInstance and ReleaseTitleInfos, and serves the data messages (QPAll
    /// loads the table from the resource set with SetResId). Each LJDt&lt;X&gt;Cfg derives from it
    /// with its own row type; the LJPDt&lt;X&gt;Cfg that LJDataManager creates adds nothing.
    /// </summary>
    public abstract class LJDtTabCfg<TTab> : LJDtConfig, LJIProtectedData, LJIPDtConfig
        where TTab : LJDtConfigTab
    {
        private static readonly Func<string[], bool> readTitleInfos =
            Bind<Func<string[], bool>>("ReadTitleInfos");
        private static readonly Action releaseTitleInfos =
            Bind<Action>("ReleaseTitleInfos");
        private static readonly Func<string[], bool, TTab> readInstance =
            Bind<Func<string[], bool, TTab>>("ReadInstance");

        /// <summary>
        /// Text cells are read with the special-character check, so "\n" in a cell is a line break.
        /// </summary>
        private const bool CheckSpecialChar = true;

        protected LJDtTabCfg()
        {
        }

        private static TDelegate Bind<TDelegate>(string name) where TDelegate : class
        {
            MethodInfo method = typeof(TTab).GetMethod(name, BindingFlags.Public | BindingFlags.Static);
            return Delegate.CreateDelegate(typeof(TDelegate), method) as TDelegate;
        }

        public void SetResId(int resId)
        {
            this.resId = resId;
        }

        protected override bool ReadTitleInfos(string[] titleNames)
        {
            int last = titleNames.Length - 1;
            titleNames[last] = titleNames[last].TrimEnd('\r');
            return readTitleInfos(titleNames);
        }

        protected override void ReleaseTitleInfos()
        {
            releaseTitleInfos();
        }

        /// <summary>
        /// A blank line gives no row, and a '\r' left by Windows line ends is dropped from the
        /// last cell.
        /// </summary>
        protected override LJDtConfigTab ReadInstance(string[] segments)
        {
            int last = segments.Length - 1;
            segments[last] = segments[last].TrimEnd('\r');
            if (last == 0 && segments[0].Trim().Length == 0)
            {
                return null;
            }
            return readInstance(segments, CheckSpecialChar);
        }

        #region Interface LJIProtectedData

        public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
        {
            this.QueryImp(queryParams, queryHandler);
        }

        public void SetQueryResult(List<LJDtOperationParam> operationParams)
        {
            this.SetQueryResultImp(operationParams);
        }

        public void Change(List<LJDtOperationParam> operationParams)
        {
            this.ChangeImp(operationParams);
        }

        public void SetChangeResult(List<LJDtOperationParam> operationParams)
        {
            this.SetChangeResultImp(operationParams);
        }

        public void AddChangeHandler(DataChangeHandler handler)
        {
            this.AddChangeHandlerImp(handler);
        }

        public void DelChangeHandler(DataChangeHandler handler)
        {
            this.DelChangeHandlerImp(handler);
        }

        #endregion
    }
}
