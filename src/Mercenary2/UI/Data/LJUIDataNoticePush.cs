/*
 * Decides whether to open the notice-push panel: it opens only while the stored show count is
 * below 5 and the stored last-show date is not the server's current day. Both values are kept in
 * PlayerPrefs. The date is saved as "year|month|day" text and parsed back on read, with the last
 * parsed string and its result cached so repeated reads skip parsing. CheckIsNeedToShowMsPanel
 * only reads the two values; nothing in it updates the count or the date.
 */
using UnityEngine;
using System;
using Cymevel.Mercenary2.UI.Utils;
namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataNoticePush : LJUIData
    {
        public LJUIDataNoticePush()
        {
            
        }
        private static LJUIDataNoticePush handler = null;
        
        /// <summary>
        /// Creates the singleton lazily, and replaces a held instance that reports IsDispose so
        /// callers never get a disposed object.
        /// </summary>
        public static LJUIDataNoticePush Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataNoticePush();
                }
                return handler;
            }
        }

        private const string showTimesKey = "NoticePushPanelShowTime";
        private const string lastShowTimeKey = "NoticePushPanelLastShowTime";

        public void CheckIsNeedToShowMsPanel()
        {
            // Example: count 4 with a last show on an earlier day opens the panel; once the count
            // reaches 5 it never opens again.
            if (PanelShowTimes < 5 && PanelLastShowTimeNotToday())
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUINoticePush);
            }
        }

       

        private bool PanelLastShowTimeNotToday()
        {
            // Only year, month and day are compared, so the time of day is ignored.
            // DateTime.MinValue, returned when nothing is stored, differs from any real server
            // date and so counts as not today.
            if (PanelLastShowTime.Year != LJTime.ServerTime.Year ||
                PanelLastShowTime.Month != LJTime.ServerTime.Month ||
                PanelLastShowTime.Day != LJTime.ServerTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cache of the last parsed result, valid while the stored string equals lastPreStr;
        /// lastPreStr starts empty so the first stored value is always parsed.
        /// </summary>
        DateTime lastDateTime = DateTime.MinValue;
        string lastPreStr = string.Empty;
        public DateTime PanelLastShowTime
        {
            get
            {
                string str = PlayerPrefs.GetString(lastShowTimeKey);
                if (String.IsNullOrEmpty(str))
                {
                    return DateTime.MinValue;
                }
                if (lastPreStr.Equals(str))
                {
                    return lastDateTime;
                }
                lastPreStr = str;
                string[] strs = str.Split('|');
                // Text that does not split into exactly three parts yields the server time, which
                // makes PanelLastShowTimeNotToday false and keeps the panel closed.
                if (strs.Length != 3)
                {
                    return LJTime.ServerTime;
                }
                string yearStr = strs[0];
                string monthStr = strs[1];
                string dayStr = strs[2];
                int year = 0;
                int month = 0;
                int day = 0;
                try
                {
                    year = int.Parse(yearStr);
                    month = int.Parse(monthStr);
                    day = int.Parse(dayStr);
                }
                catch (Exception ex)
                {

                    // Parse failures are not swallowed: they are rethrown as a new Exception that
                    // wraps the inner exception when there is one, else the original one.
                    if (ex.InnerException != null)
                    {
                        throw new Exception(ex.InnerException.Message, ex.InnerException);
                    }
                    else
                    {
                        throw new Exception("Error ", ex);
                    }

                }
                
                // DateTime throws if the parsed parts do not form a valid calendar date, such as
                // month 13.
                lastDateTime = new DateTime(year, month, day);

                return lastDateTime;
            }
            set
            {
                // Parts are written without zero padding, so month 3 and day 7 are stored as "3"
                // and "7"; the time of day is dropped.
                string date = string.Format("{0}|{1}|{2}",value.Year,value.Month,value.Day);
                PlayerPrefs.SetString(lastShowTimeKey, date);
            }
        }

        public int PanelShowTimes
        {
            get
            {
                // Reads 0 when the key has never been written.
                return PlayerPrefs.GetInt(showTimesKey,0);
            }
            set
            {
                PlayerPrefs.SetInt(showTimesKey, value);
            }
        }

        public void QuertyForDeviceToken()
        {
            
        }
    }

}
