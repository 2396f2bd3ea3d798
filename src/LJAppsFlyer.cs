/*
 * Wraps AppsFlyer tracking behind one lazily created instance. Init configures the SDK, tracks a
 * launch and sends an app_activate_daily event at most once per server day. Active repeats the
 * launch and the daily check, but only after Init has run. The day of the last send is kept in
 * PlayerPrefs as a year|month|day string and parsed back through LastSendTime, which caches the
 * last parsed value.
 */
using System;
using Cymevel.Mercenary2;
using UnityEngine;

public class LJAppsFlyer
{

    private const string lastSendTime = "KeyAppsFlyerLastSendTime";

    private bool inited;

    public int completeId = -1;

    private static LJAppsFlyer mHandler = null;
    public static LJAppsFlyer Instance
    {
        get{
            if (mHandler == null)
                mHandler = new LJAppsFlyer();
            return mHandler;
        }
    }

    public void Init()
    {
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");

		AppsFlyer.setCurrencyCode("USD");
		// The two strings name the object and method that receive conversion data.
		AppsFlyer.loadConversionData("LJBhvDelaySystem","AppsFlyerConversionCallBack");

		AppsFlyer.trackAppLaunch ();

        // Compares calendar fields only. A stored day of 7 against a server day of 8 sends the
        // event, while two calls on the same day send it once. An empty store yields MinValue,
        // which differs from any current date.
        if (LastSendTime.Year != LJTime.ServerTime.Year
            || LastSendTime.Month != LJTime.ServerTime.Month
            || LastSendTime.Day != LJTime.ServerTime.Day)
        {
            SetEvent("app_activate_daily", string.Empty);
            LastSendTime = LJTime.ServerTime;
        }

        inited = true;


    }

    public void Active()
	{
        // Calls made before Init are ignored.
        if (inited)
        {

            AppsFlyer.trackAppLaunch();

            if (LastSendTime.Year != LJTime.ServerTime.Year
                || LastSendTime.Month != LJTime.ServerTime.Month
                || LastSendTime.Day != LJTime.ServerTime.Day)
            {
                SetEvent("app_activate_daily", string.Empty);
                LastSendTime = LJTime.ServerTime;
            }
        }
    }

    public void SetUserId(string userId)
	{
		AppsFlyer.setCustomerUserID(userId);
	}

    public void SetEvent(string type, string value)
    {
        AppsFlyer.trackEvent(type, value);
    }

    private DateTime lastDateTime= DateTime.MinValue;
    private string lastPreStr = string.Empty;
    public DateTime LastSendTime
    {
        get
        {
            string lastTime = PlayerPrefs.GetString(lastSendTime, null);

            if (string.IsNullOrEmpty(lastTime))
                return DateTime.MinValue;

            // Skips parsing again when the stored string equals the one last seen.
            if (lastPreStr.Equals(lastTime))
                return lastDateTime;

            lastPreStr = lastTime;

            string[] lastTimes = lastTime.Split('|');
            // A string without exactly three parts reads as the current server day, so no daily
            // event fires.
            if (lastTimes.Length != 3)
                return LJTime.ServerTime;

            string year = lastTimes[0];
            string month = lastTimes[1];
            string day = lastTimes[2];

            int localYear = 0;
            int localMonth = 0;
            int localDay = 0;

            try
            {
                localYear = int.Parse(year);
                localMonth = int.Parse(month);
                localDay = int.Parse(day);


            }
            catch(Exception e)
            {

                if (e.InnerException != null)
                {
                    throw new Exception(e.InnerException.Message, e.InnerException);
                }
                throw new Exception("Error ", e);
              
            }

            lastDateTime = new DateTime(localYear, localMonth, localDay);
            return lastDateTime;
        }

        set
        {

            // Only the date is kept, and the time of day is dropped.
            string saveStr = string.Format("{0}|{1}|{2}", value.Year,value.Month,value.Day);
            PlayerPrefs.SetString(lastSendTime, saveStr);
        }
    }
}
